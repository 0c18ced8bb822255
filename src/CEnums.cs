public class CEnums
{
    /// <summary>
    /// The Store table's ids: gold packs paid with gems, then gem packs and no-ads paid with money.
    /// </summary>
    public class DB_ITEM_TYPE
    {
        public const int IT_SHOP_TAB1 = 3001;
        public const int IT_SHOP_TAB2 = 3002;
        public const int IT_SHOP_TAB3 = 3003;
        public const int IT_SHOP_IAP1 = 3004;
        public const int IT_SHOP_IAP2 = 3005;
        public const int IT_SHOP_IAP3 = 3006;
        public const int IT_SHOP_IAP4 = 3007;
    }
}
