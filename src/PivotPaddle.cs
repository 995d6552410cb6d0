/*
 * Rotates a paddle around its parent's position from two keys and applies timed paddle powerups.
 * DoPowerupEffect sends a powerup name to the MirrorPaddle, to every ScalePaddle found under this
 * object, or to the speed setting, whose reset is scheduled with Invoke. Update reads
 * currentSpeedSetting each frame, so a speed change takes effect on the next key press.
 */
using UnityEngine;

public class PivotPaddle : MonoBehaviour {

    public KeyCode moveClockwise = KeyCode.A;
    public KeyCode moveCounterClockwise = KeyCode.D;

    private float currentRotateSpeed;

    public float standardSpeedSetting = 100;
    private float currentSpeedSetting;

    public float decay = .99f;

    public ScalePaddle [] scalers;
    public float scaleTimeActive = 10f;

    public MirrorPaddle mirror;
    public float mirrorTimeActive = 10f;

    public float upSpeedMultiplication = 1.5f;
    public float downSpeedMultiplication = .75f;
    public float speedTimeActive = 10f;



	// Use this for initialization
	void Start () {
        currentSpeedSetting = standardSpeedSetting;
        // Replaces any scalers set in the Inspector with every ScalePaddle on this object and its
        // children, so DoPowerupEffect reaches them all.
        scalers = GetComponentsInChildren<ScalePaddle>();
    }

    public void DoPowerupEffect(string powerup_type)
    {
        // The case labels are spelled as the powerlist enum names in PowerupHandler; a string that
        // matches none of them does nothing.
        switch(powerup_type)
        {
            case "POWERUP_PADDLE_MIRROR":
                Debug.Log("mirror called");
                mirror.activateMirror(mirrorTimeActive);
                break;
            case "POWERUP_PADDLE_LARGER":
                foreach(var scale in scalers)
                {
                    scale.growScale(scaleTimeActive);
                }
                break;
            case "POWERUP_PADDLE_SMALLER":
                foreach (var scale in scalers)
                {
                    scale.shrinkScale(scaleTimeActive);
                }
                break;
            case "POWERUP_PADDLE_FASTER":
                upSpeed();
                break;
            case "POWERUP_PADDLE_SLOWER":
                downSpeed();
                break;
        }
    }

    private void upSpeed()
    {
        currentSpeedSetting *= upSpeedMultiplication;
        // Two pickups stack (100 * 1.5 * 1.5 = 225); each call replaces the pending reset, which
        // returns straight to the standard speed.
        CancelInvoke("resetSpeed");
        Invoke("resetSpeed", speedTimeActive);
    }

    private void downSpeed()
    {
        // Stacks like upSpeed does: faster then slower gives 100 * 1.5 * 0.75 = 112.5 until
        // resetSpeed runs.
        currentSpeedSetting *= downSpeedMultiplication;
        CancelInvoke("resetSpeed");
        Invoke("resetSpeed", speedTimeActive);
    }

    private void resetSpeed()
    {
        currentSpeedSetting = standardSpeedSetting;
    }


	// Update is called once per frame
	void Update () {

        // The first key wins when both are held. With neither held, the last speed keeps turning
        // the paddle and shrinks by decay each frame: 100, 99, 98.01 and so on.
        if(Input.GetKey(moveClockwise))
        {
            currentRotateSpeed = currentSpeedSetting * -1;
        }
        else if(Input.GetKey(moveCounterClockwise))
        {
            currentRotateSpeed = currentSpeedSetting;
        }

        transform.RotateAround(transform.parent.position, Vector3.forward, currentRotateSpeed * Time.deltaTime);
        currentRotateSpeed *= decay;

	}
}
