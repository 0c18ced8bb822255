/*
 * While mIsActive is set, moves mpGobj on a horizontal circle of radius 0.4 around this object at
 * 50 degrees per second, keeping mpGobj's own height. Start turns the motion on.
 */
using UnityEngine;

public class CMoveEnemy : MonoBehaviour
{
    public bool mIsActive;
    public GameObject mpGobj ;
    private float angle;
    private float radius = 0.4f;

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
        // One full circle takes 7.2 seconds. At 1.8 seconds the angle is 90 degrees, which gives x
        // 0 and z 0.4.
        angle += Time.deltaTime * 50;

        deRad = angle * Mathf.Deg2Rad;
        sinValue = Mathf.Sin(deRad);
        cosValue = Mathf.Cos(deRad);

        z = 0;
        x = 0;

        z = sinValue * radius;
        x = cosValue * radius;

        mpGobj.transform.position = new Vector3(x + transform.position.x, mpGobj.transform.position.y, z + transform.position.z);
    }

    public void Create()
    {
        mIsActive = true;
    }
}
