/*
 * Drives a character's legacy Animation component. Walk and run loops cross-fade in response to
 * the motor's events, and bite clips play over them, limited to the head, when the mouth trigger
 * fires. Each frame the current loop's playback speed follows the motor's SpeedMagnitude. Enabling
 * hides the pepper effect and returns to the walk loop.
 */
using UnityEngine;

public class CharacterAnimation : MonoBehaviour
{
	public AnimationClip run;
	public AnimationClip walk;

    public AnimationClip bite;
    public AnimationClip biteLeft;
    public AnimationClip biteRight;

	public Transform headBone;
	
	public MovementMotor motor;

    public OpenMouthTrigger openMouth;

    public GameObject pepperFX;

    private AnimationState activeAnimation;

	void Awake()
	{
		animation.wrapMode = WrapMode.Loop;

		motor.OnRun += OnRun;
		motor.OnWalk += OnWalk;

        openMouth.OnBite += OnOpenMouth;

        // Mixing transforms limit the bite clips to headBone and its children. On layer 1 with
        // full weight, they override the head while the layer-0 walk or run keeps playing on the
        // body.
        animation[bite.name].AddMixingTransform(headBone);
        animation[biteRight.name].AddMixingTransform(headBone);
        animation[biteLeft.name].AddMixingTransform(headBone);

        animation[bite.name].weight = 1;
        animation[biteRight.name].weight = 1;
        animation[biteLeft.name].weight = 1;
        
        animation[bite.name].layer = 1;
        animation[biteRight.name].layer = 1;
        animation[biteLeft.name].layer = 1;
	}

    void OnEnable()
    {
        pepperFX.SetActiveRecursively(false);
        // Calling OnWalk also sets activeAnimation, which Update reads every frame.
        OnWalk();
    }

	void Update()
	{
		activeAnimation.speed = motor.SpeedMagnitude;
	}

	void OnDestroy()
	{
		motor.OnRun -= OnRun;
		motor.OnWalk -= OnWalk;

        openMouth.OnBite -= OnOpenMouth;
	}

	void OnRun()
	{
		animation.CrossFade(run.name);
        activeAnimation = animation[run.name];
	}

	void OnWalk()
	{
		animation.CrossFade(walk.name);
        activeAnimation = animation[walk.name];
	}

    void OnOpenMouth()
    {
        // Exact equality works because the movement controllers assign Vector3.right and
        // Vector3.left themselves; any other direction, such as the -z exit run, plays the centred
        // bite.
        if (motor.MovementDirection == Vector3.right)
        {
            animation.Play(biteRight.name);
        }
        else if (motor.MovementDirection == Vector3.left)
        {
            animation.Play(biteLeft.name);
        }
        else
        {
            animation.Play(bite.name);
        }
    }
}
