/*
 * Turns an object about its vertical axis each frame while rotation is enabled, either spinning
 * continuously or swinging back and forth. StartRotation sets the mode and speed, or hides the
 * object when the speed is too small. StopRotation and continueRotation switch rotation and
 * visibility together and keep the stored settings.
 */
using UnityEngine;
using DG.Tweening;

public class Blocks : MonoBehaviour
{
    private Transform _transform;

    public bool canRotate = false;
    public float speed;
    public bool isFullyRotating = false;
    public float toTurnDegree;
    private void Awake()
    {
        _transform = GetComponent<Transform>();
    }

    private void Update()
    {
        if (canRotate)
        {
            if (!isFullyRotating)
            {
                // The sign of speed is ignored here; for example speed 90 and toTurnDegree 180 at
                // two seconds give 180 minus 180, so an angle of 0.
                var angle = Mathf.PingPong(Time.time * Mathf.Abs(speed), 360.0f) - toTurnDegree;
                _transform.localEulerAngles = new Vector3(0, angle, 0);
            }
            else
            {
                _transform.Rotate(Vector3.up, speed * Time.deltaTime);
            }

        }
    }

    public void StartRotation(float speed, bool isFullyRotating = true, float toTurnDegree = 0)
    {
        this.isFullyRotating = isFullyRotating;
        this.toTurnDegree = toTurnDegree;
        // Mode and offset are stored even when this early return hides the block, for example at
        // speed 0.5.
        if (Mathf.Abs(speed) < 1)
        {
            _transform.gameObject.SetActive(false);
            canRotate = false;
            return;
        }

        this.speed = speed;
        canRotate = true;
        _transform.gameObject.SetActive(true);
    }

    public void StopRotation()
    {
        canRotate = false;

        _transform.gameObject.SetActive(false);
    }

    public void continueRotation()
    {
        canRotate = true;
        _transform.gameObject.SetActive(true);
    }

    public void SetPosition(Vector3 position)
    {
        _transform.position = position;
    }
}
