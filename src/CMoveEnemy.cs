using UnityEngine;

public class CMoveEnemy : MonoBehaviour
{
    public bool mIsActive;
    public GameObject mpGobj ;
    private float tl;
    private float fr = 0.4f;

    private float deRad;//라디안변수
    private float sinValue;
    private float cosValue;
    private float z;
    private float x;
    void Start()
    {
        Create();
    }

    void Update()
    { 
        if(mIsActive)
        {
            Event();
        }
    }
    public void Event()
    {
        // The angle advances 50 degrees per second, so one lap takes 7.2 seconds.
        tl += Time.deltaTime * 50;

        deRad = tl * Mathf.Deg2Rad;
        sinValue = Mathf.Sin(deRad);
        cosValue = Mathf.Cos(deRad);

        z = 0;
        x = 0;

        z = sinValue * fr;
        x = cosValue * fr;

        // Orbits mpGobj at radius 0.4 in the XZ plane around this object's position while keeping
        // its own height.
        mpGobj.transform.position = new Vector3(x + transform.position.x, mpGobj.transform.position.y, z + transform.position.z);
    }

    public void Create()
    {
        mIsActive = true;
    }
}
