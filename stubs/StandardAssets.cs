// Stand-in for Unity's Standard Assets: the first-person controller with its mouse look, turned and
// walked by the host, and the Fisheye image effect, which only holds its strengths.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class MouseLook
    {
        public float XSensitivity = 2f;
        public float YSensitivity = 2f;
        public bool lockCursor = true;
        public float smoothTime = 5f;

        public void SetCursorLock(bool value)
        {
            lockCursor = value;
            if (!lockCursor)
            {
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
            }
        }
    }

    public class FirstPersonController : MonoBehaviour
    {
        public MouseLook m_MouseLook = new MouseLook();
        public float m_WalkSpeed = 5f;
        public bool m_mousedsiabled;
        Vector3? walkTarget;
        const float stopDistance = 1.2f;

        public bool walking => walkTarget != null;

        // Turns the body and its camera toward the point, as the mouse would; only while the mouse may turn the view.
        public bool Look(Vector3 point)
        {
            if (m_MouseLook.XSensitivity <= 0f || m_MouseLook.YSensitivity <= 0f || m_mousedsiabled) return false;
            Transform view = GetComponentInChildren<Camera>().transform;
            Vector3 e = Quaternion.LookRotation(point - view.position).eulerAngles;
            transform.rotation = Quaternion.Euler(0f, e.y, 0f);
            view.localRotation = Quaternion.Euler(e.x, 0f, 0f);
            return true;
        }

        // Walks toward the point, stopping short of it; only while the walk speed is above zero.
        public bool WalkTo(Vector3 point)
        {
            if (m_WalkSpeed <= 0f) return false;
            walkTarget = new Vector3(point.x, transform.position.y, point.z);
            return true;
        }

        void Update()
        {
            if (walkTarget == null || m_WalkSpeed <= 0f) return;
            Vector3 way = walkTarget.Value - transform.position;
            if (way.magnitude <= stopDistance) { walkTarget = null; return; }
            transform.position = transform.position + way.normalized * System.Math.Min(m_WalkSpeed * Time.deltaTime, way.magnitude - stopDistance);
        }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class Fisheye : MonoBehaviour
    {
        public float strengthX = 0.05f;
        public float strengthY = 0.05f;
    }
}
