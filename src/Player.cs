/*
 * Runs one swimmer, either the human player or a computer opponent, through the race each frame.
 * Update calls CountTime to add to raceTime while the race is on, ManageInputs to set readiness,
 * swim speed and the point to head for, and ManageAnimations to move the body through its Jumping,
 * Swimming and Hovering states and set the matching animator bool. A lap ends when the swimmer
 * reaches the target's z; the target then flips between GameManager points[0] and points[1]. On
 * the last lap the swimmer is marked complete and its stats are reported, and for the human player
 * the best time is saved too.
 */
using UnityEngine;

/// <summary>
/// SetApperance fetches this component with GetComponent, so it must be present.
/// </summary>
[RequireComponent(typeof(Appearance))]
public class Player : MonoBehaviour
{
    public enum PlayerTypes { Player, Opponent }
    public enum States { Standing, Jumping, Swimming, Stopping, Hovering }

    [SerializeField]
    private PlayerTypes type;

    /// <summary>
    /// ready is set once the race may start, swimming makes the jump start only once, and complete
    /// stops the timer and the turning.
    /// </summary>
    public bool ready = false;
    public bool boost = false;
    public bool swimming = false;
    public bool complete = false;
    [SerializeField]
    private States state = States.Standing;

    public float raceTime;
    
    [SerializeField]
    private GameObject particlePrefab;
    [SerializeField]
    private GameObject particle;

    [SerializeField]
    private GameObject target;

    [SerializeField]
    private float y;
    [SerializeField]
    private float distance;
    /// <summary>
    /// Delay in seconds from the jump to swimming; at half of it DisableJump lowers the jump
    /// height.
    /// </summary>
    [SerializeField]
    private float swimWeight;
    /// <summary>
    /// Vertical speed, in units per second, toward the height of the current state.
    /// </summary>
    [SerializeField]
    private float heightSpeed;
    [SerializeField]
    private float swimSpeed;
    [SerializeField]
    private float swimHeight;
    [SerializeField]
    private float hoverHeight;
    [SerializeField]
    private float stopHeight;
    [SerializeField]
    private float jumpHeight;

    private Animator animator;
    /// <summary>
    /// Animator bool names; SetAnimatorBool clears all four and then sets one, so only one is true
    /// at a time.
    /// </summary>
    private string swim = "Swim";
    private string jump = "Jump";
    private string stop = "Stop";
    private string hover = "Float";

    private bool jumping = false;
    private Appearance apperance;

    /// <summary>
    /// currentLaps counts finished laps from zero, so with totalLaps 4 the last lap is the one
    /// begun when currentLaps is 3.
    /// </summary>
    public bool isLastLap { get { return currentLaps + 1 == totalLaps; } }
    public string timeString;
    private Vector3 targetPosition;

    /// <summary>
    /// Set only by the Player type in Awake; if several players exist, the last one to wake is
    /// kept.
    /// </summary>
    public static Player player;

    [SerializeField]
    private int currentLaps;
    [SerializeField]
    private int totalLaps;

    private void Awake()
    {
        // Opponents pick a new speed after 0.1 s and then every 5 s; the human player instead
        // registers itself as the static player.
        if (type == PlayerTypes.Opponent)
            InvokeRepeating("ChangeSpeed", 0.1f, 5);
        else
            player = this;
    }

    private void Start()
    {
        animator = GetComponent<Animator>();
        
        // An inspector-assigned ripple is reused, otherwise one is created; either way it is
        // renamed and parented under GameManager.
        if (!particle)
            particle = Instantiate(particlePrefab);
        particle.name = "Ripple-" + name;
        GameManager.gameManager.SetRippleParent(particle.transform);

        // The first lap heads for points[1].
        if (!target)
            target = GameManager.gameManager.points[1];
    }

    private void ChangeSpeed()
    {
        // Float Random.Range, so at speed level 0 an opponent swims between 7.5 and 11.
        swimSpeed = Random.Range(PlayerAbilities.MinSpeed, PlayerAbilities.MaxSpeed);
    }

    public void SetApperance(Material goggles, Material skin, Material wear)
    {
        if (!apperance)
            apperance = GetComponent<Appearance>();
        apperance.Set(goggles, skin, wear);
    }

    public void Disqualify()
    {
        // Only a swimmer already swimming switches to hovering; one still standing is left as it
        // is.
        if (swimming)
            state = States.Hovering;
    }

    private void ManageAnimations()
    {
        if (!complete)
            Methods.SmoothLookAt(transform, targetPosition, 5 * Time.deltaTime);

        // Only the human player boosts, and its animation then plays 30% faster.
        boost = type == PlayerTypes.Player && GameManager.gameManager.boost;
        animator.speed = boost ? 1.3f : 1;

        // Measured along z only, against the targetPosition that ManageInputs set earlier this
        // frame; zero marks the end of a lap.
        distance = Methods.Absolute(transform.position.z - targetPosition.z);
        // The ripple follows the swimmer in x and z but keeps its own height.
        particle.transform.position = Methods.SetZ(Methods.SetX(particle.transform.position, transform.position.x), transform.position.z);

       totalLaps = GameManager.raceLaps;

        // The ripple shows only while the swimmer is at swim height, and SetActive is called only
        // when that visibility changes.
        if (particle.activeInHierarchy != Methods.Approximately(transform.position.y, swimHeight))
            particle.SetActive(Methods.Approximately(transform.position.y, swimHeight));

        switch (state)
        {
            case States.Standing:
                break;
            case States.Jumping:
                // The jumping flag schedules the two timers once, not every frame spent in this
                // state.
                if (!jumping)
                {
                    jumping = true;
                    Invoke("EnableSwim", swimWeight);
                    Invoke("DisableJump", swimWeight/2);
                }

                // The swimmer rises toward jumpHeight while moving forward; once DisableJump sets
                // jumpHeight to swimHeight, the same line brings it down to the water.
                transform.position = Vector3.MoveTowards(transform.position, Methods.SetY(transform.position, jumpHeight), heightSpeed * Time.deltaTime);
                transform.position = Vector3.MoveTowards(transform.position, Methods.SetZ(transform.position, target.transform.position.z), swimSpeed * Time.deltaTime);
                SetAnimatorBool(jump);
                break;
            case States.Swimming:
                transform.position = Vector3.MoveTowards(transform.position, Methods.SetY(transform.position, swimHeight), heightSpeed * Time.deltaTime);
                // Forward movement waits until IsLookingAt reports under 5, which gives
                // SmoothLookAt time to turn the swimmer toward a new target after each wall.
                if (Methods.IsLookingAt(transform, targetPosition) < 5)
                    transform.position = Vector3.MoveTowards(transform.position, Methods.SetZ(transform.position, target.transform.position.z), swimSpeed * Time.deltaTime);

                // The lap count and target still advance after the final lap, but the state is
                // already Hovering, so this branch does not run again.
                if (Methods.Approximately(distance, 0))
                {
                    if(isLastLap)
                    {
                        state = States.Hovering;
                        complete = true;
                        GameManager.gameManager.SetStats(this);
                        if(type == PlayerTypes.Player)
                        {
                            // The best time is saved under the current mode before the player's
                            // stats are shown.
                            HomeManager.SetBestTime(HomeManager.currentMode, raceTime);
                            GameManager.gameManager.SetPlayerStats();
                        }
                    }

                    currentLaps++;
                    target = target == GameManager.gameManager.points[0] ? GameManager.gameManager.points[1] : GameManager.gameManager.points[0];
                }

                SetAnimatorBool(swim);
                break;
            case States.Stopping:
                transform.position = Vector3.MoveTowards(transform.position, Methods.SetY(transform.position, stopHeight), heightSpeed * Time.deltaTime);
                SetAnimatorBool(stop);
                break;
            case States.Hovering:
                transform.position = Vector3.MoveTowards(transform.position, Methods.SetY(transform.position, hoverHeight), heightSpeed * Time.deltaTime);
                SetAnimatorBool(hover);
                break;
        }
    }

    private void DisableJump()
    {
        // This overwrites jumpHeight for good, so any later jump moves toward swim height.
        jumpHeight = swimHeight;
    }

    private void EnableSwim()
    {
        state = States.Swimming;
    }

    private void SetAnimatorTrigger(string triggerString)
    {
        animator.SetTrigger(triggerString);
    }

    private void SetAnimatorBool(string boolString)
    {
        animator = GetComponent<Animator>();
        animator.SetBool(swim, false);
        animator.SetBool(jump, false);
        animator.SetBool(stop, false);
        animator.SetBool(hover, false);
        animator.SetBool(boolString, true);
    }

    private void StartSwimming()
    {
        state = States.Jumping;
    }
    
    private void ManageInputs()
    {
        switch (type)
        {
            case PlayerTypes.Player:
                // Holding both sides calls GameManager.Left() and starts the player.
                if(GameManager.gameManager.left && GameManager.gameManager.right)
                {
                    GameManager.gameManager.Left();
                    ready = true;
                }
                // Holding either side gives Speed, otherwise MinSpeed. Boost overrides both with
                // MinSpeed + 6, so at level 0 it gives 13.5 against a normal 10.
                swimSpeed = GameManager.gameManager.left || GameManager.gameManager.right ? PlayerAbilities.Speed : PlayerAbilities.MinSpeed;
                swimSpeed = boost ? PlayerAbilities.MinSpeed + 6 : swimSpeed;
                break;
            case PlayerTypes.Opponent:
                if (GameManager.gameManager.ready)
                    ready = true;
                break;
        }

        // This switch to jumping happens once per race.
        if(ready && !swimming)
        {
            swimming = true;
            StartSwimming();
        }

        // Only z is taken from the target, so the swimmer stays in its own lane at its current
        // height.
        targetPosition = Methods.SetZ(transform.position, target.transform.position.z);
    }

    private void CountTime()
    {
        // The clock runs only while GameManager reports the race is on and this swimmer hasn't
        // finished; the formatted string is refreshed every frame.
        if (GameManager.gameManager.ready && !complete)
            raceTime += Time.deltaTime;

        timeString = Methods.GetMMSSmmm(raceTime);
    }

    /// <summary>
    /// The order matters: ManageInputs sets targetPosition, and ManageAnimations reads it in the
    /// same frame.
    /// </summary>
    private void Update()
    {
        CountTime();
        ManageInputs();
        ManageAnimations();
    }
}
