/*
 * Follows a target vertically at a fixed offset, smoothing the move each physics step; Init snaps
 * the camera to the start position.
 */
using UnityEngine;

    public class CCamera : MonoBehaviour
    {
        /// <summary>
        /// The camera's fixed Z, also the one Init sets.
        /// </summary>
        private float CameraZ = -15.73f;
        public Transform target;

        private void FixedUpdate()
        {
            if (target != null)
            {
                Vector3 mHightData = target.transform.position;
                Vector3 mTarget= new Vector3(0 , mHightData.y + 5.69f , CameraZ);

                // Inside FixedUpdate, Time.deltaTime is the fixed step, so at 0.02 s each step
                // covers 20% of the remaining gap.
                transform.position = Vector3.Lerp(transform.position, mTarget, Time.deltaTime * 10.0f);
            }
        }

        public void Init()
        {
            transform.position = new Vector3(0f, 5.69f, CameraZ);
        }       
    }
