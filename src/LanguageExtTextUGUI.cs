/*
 * Works like LanguageExtText, but also loads the font asset "font/fzyt.ttf" and only shows the
 * text once that font arrives. If the font loads as null, the component stays disabled. Update
 * translates again whenever the text differs from the last stored translation, whether or not the
 * font has loaded yet.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageExtTextUGUI : MonoBehaviour
{
    private Text _text;
    private string _str;
    private bool _isLoadFont = false;

	// Use this for initialization
    void Awake()
    {
        _text = this.GetComponent<Text>();
        if (_text != null)
        {
            _str = LanguageHelper.GetLanguage(_text.text);
            _text.enabled = false;
        }
    }

	// Use this for initialization
	void Start () {
        if (_text != null)
        {
            UnityEngine.Debug.Log("LanguageExt = " + gameObject.name + " = " + _str);

            // The callback fills in the font and text and enables the component only on success.
            AssetBundleExt.LoadAsset<Font>("font/fzyt.ttf", font => {
                if(font == null)
                {
                    UnityEngine.Debug.Log("load font fzyt.asset is null");
                }
                else
                {
                    _isLoadFont = true;
                    _text.font = font;
                    _text.text = _str;
                    _text.enabled = true;
                }
            });
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (_text == null) return;
        // Any change made by other code is run through LanguageHelper, and the result is stored in
        // _str so the next frame sees a match.
        if (_text.text.Equals(_str))
        {

        }
        else
        {
            replace();
        }
    }

    void replace()
    {
        UnityEngine.Debug.Log("call replace = " + _text.text);
        _str = LanguageHelper.GetLanguage(_text.text);
        _text.text = _str;
    }
}
