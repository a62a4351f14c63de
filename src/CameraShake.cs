/*
 * Jitters a transform around its resting local position while shake is above zero, counting shake
 * down by deltaTime times decreaseFactor. For example, shake 0.5 with decreaseFactor 1 lasts about
 * half a second.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public Transform camTransform;
    public float shake = 0f;
    public float shakeAmount = 0.1f;
    public float decreaseFactor = 1.0f;

    private Vector3 originalPos;

    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = this.GetComponent(typeof(Transform)) as Transform;
        }
    }

    void OnEnable()
    {
        originalPos = camTransform.localPosition;
    }

    void Update()
    {
        if (shake > 0)
        {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

            shake -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            shake = 0f;
            // This runs on every idle frame, so any other change to the local position is
            // overwritten while this component is enabled.
            camTransform.localPosition = originalPos;
        }
    }
}
