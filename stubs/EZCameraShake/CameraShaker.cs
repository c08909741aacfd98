// Stand-in for the EZCameraShake package: a shaker on the camera that each frame offsets its
// camera by the sum of the live shakes. Each shake fades in, holds while sustained, fades out and
// is then dropped.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;

        List<CameraShakeInstance> shakes = new List<CameraShakeInstance>();
        Vector3 lastOffset;

        void Awake()
        {
            Instance = this;
        }

        // Sustained until StartFadeOut is called on the returned shake.
        public CameraShakeInstance StartShake(float magnitude, float roughness, float fadeInTime)
        {
            CameraShakeInstance shake = new CameraShakeInstance(magnitude, roughness, fadeInTime, 0, true);
            shakes.Add(shake);
            return shake;
        }

        public CameraShakeInstance ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            CameraShakeInstance shake = new CameraShakeInstance(magnitude, roughness, fadeInTime, fadeOutTime, false);
            shakes.Add(shake);
            return shake;
        }

        void Update()
        {
            Vector3 offset = Vector3.zero;
            foreach (CameraShakeInstance shake in shakes)
            {
                offset += shake.update(Time.deltaTime);
            }
            shakes.RemoveAll(s => s.finished);
            transform.localPosition += offset - lastOffset;
            lastOffset = offset;
        }
    }

    public class CameraShakeInstance
    {
        public float Magnitude;
        float roughness;
        float fadeInTime, fadeOutTime;
        float fade;
        bool sustain;
        bool fadingIn = true;
        float tick;

        internal bool finished => !sustain && !fadingIn && fade <= 0;

        public CameraShakeInstance(float magnitude, float roughness, float fadeInTime, float fadeOutTime, bool sustain)
        {
            Magnitude = magnitude;
            this.roughness = roughness;
            this.fadeInTime = fadeInTime;
            this.fadeOutTime = fadeOutTime;
            this.sustain = sustain;
        }

        public void StartFadeOut(float fadeOutTime)
        {
            this.fadeOutTime = fadeOutTime;
            sustain = false;
            fadingIn = false;
        }

        internal Vector3 update(float dt)
        {
            if (fadingIn)
            {
                fade = fadeInTime > 0 ? fade + dt / fadeInTime : 1;
                if (fade >= 1)
                {
                    fade = 1;
                    fadingIn = false;
                }
            }
            else if (!sustain)
            {
                fade = fadeOutTime > 0 ? fade - dt / fadeOutTime : 0;
            }
            tick += dt * roughness;
            // A smooth wobble in x and y; the 0.1 keeps a magnitude of 25 within a few units.
            float scale = Magnitude * Mathf.Clamp01(fade) * 0.1f;
            return new Vector3(Mathf.Sin(tick) * Mathf.Sin(tick * 0.61f) * scale, Mathf.Sin(tick * 1.37f + 1) * Mathf.Sin(tick * 0.43f) * scale, 0);
        }
    }
}
