/*
 * Drives one unit as a state machine stepped in FixedUpdate. Orders arrive as strings through
 * StateChange, from the Chatbox broadcast or from the unit's own timers, and must be the unit's
 * Name plus a verb, such as "tikis go up". An idle unit starts wandering after TimeBeforeYolo, and
 * timed moves and attacks end in a wait. Collisions pair two units into Fight, where they trade
 * Strenght against Life. Die fades the sprite, has UIManager recount and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class MobScript : MonoBehaviour
{
    //Type
    private TYPE type;
    //Name
    public string Name;
    enum STATE
    {
        Nothing,
        YOLO,
        Attack,
        MoveTop,
        MoveBot,
        MoveLeft,
        MoveRight,
        Die,
        Fight,
        Run,
    }
    enum TYPE
    {
        Tiki,
        Monster,
        BlackKnight,
    }
    private int Life;
    private int Strenght;
    private GameObject chatbox;
    private Text stateTXT;
    private GameObject UIMANNAGER;
    private STATE state;
    private STATE previousState;
    public float timeFight;
    /*Yolo Vars*/
    private float TimerYolo;
    public int INTtype;
    public float TimeMoveYolo;
    private float TimerMoveYolo;
    /*Move Vars*/
    public float TimeMove;
    private float TimerMove;
    private int X;
    private int Y;
    private float X2;
    private float Y2;
    public float TimeBeforeYolo;
    public float speed;
    public Animator animator;

    GameObject[] someFriendlyThings;
    GameObject ThingToAttack;
    /*Fight vars*/
    GameObject DudeToFight;
    float TimerFight = 0f;
    bool alreadyFight = false;

    public SpriteRenderer _renderer;




	void Start ()
	{
        chatbox = GameObject.FindGameObjectWithTag("Chatbox");
		UIMANNAGER = GameObject.FindGameObjectWithTag ("UImanager");
        // Any INTtype outside 0 to 2 leaves type at its default, Tiki.
        switch (INTtype)
        {
            case 0 :
                type = TYPE.Tiki;
                break;
            case 1:
                type = TYPE.Monster;
                break;
            case 2:
                type = TYPE.BlackKnight;
                break;

        }
        TimerMoveYolo = TimeMoveYolo;
        switch (type)
        {
            case TYPE.Tiki:
                // Name is the prefix every accepted order must start with; it overwrites whatever
                // the Inspector held.
                Name = "tikis";
                Strenght = 1;
                Life = 3;
                break;

            case TYPE.Monster:
                Name = "shamans";
                Strenght = 2;
                Life = 6;
                break;

            case TYPE.BlackKnight:
                Name = "champions";
                Strenght = 3;
                Life = 10;
                break;
        }
        stateTXT = GetComponentInChildren<Text>();
        state = STATE.Nothing;


    }


	public void goDie()
	{
		state = STATE.Die;
	}

    void OnCollisionEnter(Collision coll)
    {
        // Two mobs start fighting only if this one is wandering. Both get Fight and point
        // DudeToFight at each other, whatever state the other was in.
        if (coll.transform.tag == "Mob")
        {
            
            if(state == STATE.YOLO)
            {
				coll.gameObject.GetComponent<MobScript>().state = STATE.Fight;
                state = STATE.Fight;
                DudeToFight = coll.gameObject;
                coll.gameObject.GetComponent<MobScript>().DudeToFight = this.gameObject;
                
            }
        }
        else if (coll.transform.tag == "CoolGuy" && this.transform.tag == "Mob")
        {
            // A Mob touching a CoolGuy always starts a fight, pairing through the CoolGuy's own
            // MobScript.
            coll.gameObject.GetComponent<MobScript>().state = STATE.Fight;
            state = STATE.Fight;
            DudeToFight = coll.gameObject;
            coll.gameObject.GetComponent<MobScript>().DudeToFight = this.gameObject;

        }
    }

    void Move(float x, float y)
    {
        // VelocityChange adds speed times the direction straight to the velocity, ignoring mass,
        // and this repeats every physics step the state lasts.
        rigidbody.AddForce(new Vector3(x, y, 0) * speed, ForceMode.VelocityChange);
    }

    void MoveState(int x, int y)
    {
        // Moves for TimeMove seconds of accumulated time, then orders itself to wait, which
        // returns it to Nothing.
        if (TimerMove > TimeMove)
        {
            TimerMove = 0;
            StateChange(Name + " wait");
        }
        else
        {
            TimerMove += Time.deltaTime;
            Move(x, y);
        }
    }

    void StateYolo()
    {
        if (TimerMoveYolo > TimeMoveYolo)
        {
            // Integer Random.Range excludes the upper bound, so each axis is -1, 0 or 1; diagonals
            // and standing still are both possible.
            X = Random.Range(-1, 2);
            Y = Random.Range(-1, 2);
            TimerMoveYolo = 0;
            // Only 100 of the 101 possible values passes, so each change of direction has a 1 in
            // 101 chance of starting an attack.
            if (Random.Range(0, 101) > 99)
            {
                StateChange(Name + " attack");
            }
        }
        else
        {
            TimerMoveYolo += Time.deltaTime;
        }
        Move(X, Y);
        if (stateTXT.text != "YOLO")
            stateTXT.text = "YOLO";
    }

    void StateNothing()
    {
        if (TimerYolo > TimeBeforeYolo)
        {
            StateChange(Name + " yolo");
            TimerYolo = 0;
        }
        else
        {
            TimerYolo += Time.deltaTime;
        }
        if (stateTXT.text != "?")
            stateTXT.text = "?";
    }

    void StateChange(string Order)
    {
		if (state != STATE.Die) {
			previousState = state;
			// Die is never left. An order matching no case leaves state unchanged and does not set
			// OrderWork, so Chatbox plays its fail sound.
			if (Order == Name + " wait" || Order == Name + " keep calm") {
				state = STATE.Nothing;
				TimerYolo = 0;
				chatbox.GetComponent<Chatbox> ().OrderWork = true;
			} else if (Order == Name + " up" || Order == Name + " go up") {
				// A repeated move order restarts the move timer even though the state stays the
				// same.
				TimerMove = 0;
				state = STATE.MoveTop;
				chatbox.GetComponent<Chatbox> ().OrderWork = true;
			} else if (Order == Name + " down" || Order == Name + " go down") {
				TimerMove = 0;
				state = STATE.MoveBot;
				chatbox.GetComponent<Chatbox> ().OrderWork = true;
			} else if (Order == Name + " left" || Order == Name + " go left") {
				TimerMove = 0;
				state = STATE.MoveLeft;
				chatbox.GetComponent<Chatbox> ().OrderWork = true;
			} else if (Order == Name + " right" || Order == Name + " go right") {
				TimerMove = 0;
				state = STATE.MoveRight;
				chatbox.GetComponent<Chatbox> ().OrderWork = true;
			} else if (Order == Name + " attack") {
				TimerMove = 0;
				state = STATE.Attack;
				chatbox.GetComponent<Chatbox> ().OrderWork = true;
			} else if (Order == Name + " yolo") {
				state = STATE.YOLO;
				chatbox.GetComponent<Chatbox> ().OrderWork = true;
			}

			// Timers reset only on a real change of state, so repeating yolo does not restart its
			// countdown.
			if (previousState != state) {
				TimerMoveYolo = TimeMoveYolo;
				TimerYolo = 0;
				TimerFight = 0;
			}

		}
    }

	void UGONNADIEBIATCH()
	{
		// The death sound plays only on the first call, before any alpha has been removed.
		if( GetComponent<SpriteRenderer>().color.a >= 0.999)
		{
				FMOD_StudioSystem.instance.PlayOneShot ("event:/Die", transform.position);
		}
		GetComponent<BoxCollider>().enabled = false;
		// Alpha falls by 0.1 per physics step, so an opaque unit takes about ten steps to vanish.
		_renderer.color -= new Color(0, 0, 0, 0.1f);
		if(_renderer.color.a <= 0)
		{
			// Set to -1 before the recount because Destroy takes effect only at the end of the
			// frame, and FindGameObjectsWithTag still returns this object inside ChangeUI.
			INTtype = -1;
			UIMANNAGER.GetComponent<UIManager> ().ChangeUI ();
			Destroy(gameObject);
		}
		
	}

    void Attack()
    {
        // TimerMove is zero only on the first Attack step after an order, so the target and
        // direction are chosen once and kept for the whole move.
        if (TimerMove == 0)
        {
            int Dst = 15;
            ThingToAttack = null;
            someFriendlyThings = GameObject.FindGameObjectsWithTag("CoolGuy");
            if (someFriendlyThings.Length > 0)
            {
                foreach (GameObject something in someFriendlyThings)
                {
                    // This picks the last CoolGuy in the array that is closer than 15 units, not
                    // the nearest one.
                    if (Vector3.Distance(transform.position, something.transform.position) < Dst)
                    {
                        ThingToAttack = something;
                    }
                }
                if (ThingToAttack != null)
                {
                    Vector3 relativePos = ThingToAttack.transform.position - transform.position;
                    relativePos.Normalize();
                    X2 = relativePos.x;
                    Y2 = relativePos.y;
                }
                else
                {
                    // With no target in reach, the unit goes back to wandering, and the rest of
                    // this step moves by zero.
                    StateChange(Name + " yolo");
                    X2 = 0;
                    Y2 = 0;
                }

            }
            else
            {
                StateChange(Name + " yolo");
                X2 = 0;
                Y2 = 0;
                

            }
        }

        if (TimerMove > TimeMove)
        {

            TimerMove = 0;
            StateChange(Name + " wait");
        }
        else
        {
            TimerMove += Time.deltaTime;
            Move(X2, Y2);
        }

    }

    void Fight()
    {
        if (DudeToFight != null)
        {
            // If the partner has left Fight, this unit drops to Nothing, but the rest of this step
            // still runs.
            if (DudeToFight.GetComponent<MobScript>().state != STATE.Fight)
            {
                state = STATE.Nothing;
            }
            rigidbody.velocity = Vector3.zero;
            // Both partners call this every step. The first whose timer passes trades damage and
            // sets alreadyFight on both; the other, when its own timer passes, only clears the
            // flags. Example: a tiki (Life 3, Strenght 1) and a champion (Life 10, Strenght 3)
            // trade once, leaving the tiki at 0 and dying and the champion at 9.
            if (TimerFight > timeFight && alreadyFight == false)
            {
				FMOD_StudioSystem.instance.PlayOneShot ("event:/Fight", transform.position);
                TimerFight = 0;
                Life -= DudeToFight.GetComponent<MobScript>().Strenght;
                DudeToFight.GetComponent<MobScript>().Life -= Strenght;
                if (Life <= 0)
                {
					state = STATE.Die;
                    DudeToFight.GetComponent<MobScript>().StateChange(Name + " wait");
                }
                if (DudeToFight.GetComponent<MobScript>().Life <= 0)
                {
                    StateChange(Name + " wait");
					DudeToFight.GetComponent<MobScript>().state = STATE.Die;
                }
                alreadyFight = true;
                DudeToFight.GetComponent<MobScript>().alreadyFight = true;
              
                // Values 91 to 100 pass, so about one exchange in ten sends both units back to
                // wandering.
                if (Random.Range(0, 101) > 90)
                {
                    StateChange(Name + " yolo");
                    DudeToFight.GetComponent<MobScript>().StateChange(Name + " yolo");
                }
            }
            else if(TimerFight > timeFight && alreadyFight == true)
            {
                TimerFight = 0;
                alreadyFight = false;
                DudeToFight.GetComponent<MobScript>().alreadyFight = false;
            }
            else
            {
                TimerFight += Time.deltaTime;
            }
        }
        else
        {
            state = STATE.Nothing;
        }
    }

    void FixedUpdate()
    {
        switch (state)
        {
            case STATE.Nothing:
                StateNothing();
                break;
            case STATE.YOLO:
                StateYolo();
                break;
            case STATE.MoveTop:
                if (stateTXT.text != " ")
                    stateTXT.text = " ";
                MoveState(0, 1);
                break;
            case STATE.MoveBot:
                if (stateTXT.text != " ")
                    stateTXT.text = " ";
                MoveState(0, -1);
                break;
            case STATE.MoveRight:
                if (stateTXT.text != " ")
                    stateTXT.text = " ";
                MoveState(1, 0);
                break;
            case STATE.MoveLeft:
                if (stateTXT.text != " ")
                    stateTXT.text = " ";
                MoveState(-1, 0);
                break;
            case STATE.Attack:
                if (stateTXT.text != " ")
                    stateTXT.text = " ";
                Attack();
                break;
            case STATE.Fight:
                // The label shows remaining Life in Fight, and "?", "YOLO" or a blank in other
                // states. It is written only when it differs.
                if (stateTXT.text != "" + Life)
                    stateTXT.text = "" + Life;
                Fight();
                break;
			case STATE.Die:
				UGONNADIEBIATCH();
				break;
        }
        animator.SetFloat("Xspeed", rigidbody.velocity.x);
        animator.SetFloat("Yspeed", rigidbody.velocity.y);
    }


}
