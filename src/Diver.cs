/*
 * Runs one dive from board to pool bottom, turning taps into board, air and underwater motion and
 * reporting results to GM. Update reads input and moves the private stage counter from crouch (0)
 * to board tilt (1) to airborne (2 and up), where a press tucks and a release untucks. FixedUpdate
 * applies spin torque and buoyancy from the group, isUnderwater and floatUp flags that Update and
 * the contact handlers set. Water entry sets drag from the dive angle, scores the entry and starts
 * TrackDepth, which ends with GM.GameOver(1); hitting ground or a ring calls GM.GameOver(0) and
 * swaps the body for debris. In the tutorial, Time.timeScale is set to 0 between steps while
 * prompts from GM.loc_cs are shown.
 */
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;
using UnityEngine;

public class Diver : MonoBehaviour
{
    public GM GM;

    public Rigidbody rb;
    public Collider col;

    public GameObject diverBody;
    public Animator animator;
    public Transform girlPivot;

    public Cam cam_cs;

    public ParticleSystem psBubbles;

    public GameObject demolition;

    /// <summary>
    /// jumpOffPower is the upward impulse at jump-off and also scales underwater taps; rotPower is
    /// the spin torque per second, signed by clockWise; rotGroupFactor multiplies it while tucked,
    /// so tucking spins three times harder by default.
    /// </summary>
    public float jumpOffPower = 150f, rotPower = -100f,
                 rotGroupFactor = 3f;

    public AnimationCurve curve1;

    public AnimationCurve curve2;

    public Renderer body_rd;

    public Transform arrows;

    [HideInInspector]
    public Transform pool;

    /// <summary>
    /// Launch speed along transform.up assumed when predicting the landing point for the arrows.
    /// </summary>
    private float arrowFactor = 7f;

    /// <summary>
    /// Upward force per second, applied only while more than 0.5 below the pool surface.
    /// </summary>
    private float floatUpPower = 27000f;

    /// <summary>
    /// 0 before the first press, 1 while crouched and the board tilts, 2 after jump-off; above 1,
    /// presses tuck and releases untuck.
    /// </summary>
    private int stage = 0;

    private bool sit = false;
    /// <summary>
    /// Starts at 0, so the board tilt begins from rest on each dive.
    /// </summary>
    private float sitRotPower;

    private bool group = false;

    /// <summary>
    /// Starts at -0.5 so the first pass through the upright band only brings it to 0; flip types 4
    /// and 5 start at -1 and absorb one more half turn.
    /// </summary>
    [HideInInspector]
    public float flipCount = -0.5f;

    [HideInInspector]
    public bool isUnderwater = false;
    /// <summary>
    /// Set once drag starts draining on the way up; it also keeps the base torque on underwater.
    /// </summary>
    private bool floatUp = false;

    /// <summary>
    /// Tilt folded into 0 to 180, where 0 is upright; OnTriggerEnter later overwrites it with the
    /// value used in the drag term.
    /// </summary>
    private float diveAngle;

    /// <summary>
    /// Latch so each entry into the under-15 band adds only half a flip.
    /// </summary>
    private bool isHalfFlip = false;

    /// <summary>
    /// While true, Update returns right after the underwater-tap check.
    /// </summary>
    [HideInInspector]
    public bool dontUpdate = true;

    /// <summary>
    /// Sign applied to spin torque; -1 for flip types 4 and 5.
    /// </summary>
    private int clockWise = 1;

    /// <summary>
    /// Debris bodies pushed with random impulses on a crash.
    /// </summary>
    public Rigidbody[] rbs;


    [HideInInspector]
    private float angularDrag;

    [HideInInspector]
    public int ducksHit;

    [HideInInspector]
    public int entryScore;

    [HideInInspector]
    public int depth;

    /// <summary>
    /// Last sampled height of the lowest body point; it starts at 0, so the first TrackDepth check
    /// compares against world height 0.
    /// </summary>
    private float posYPrev;

    [HideInInspector]
    public Duck duck_cs;

    /// <summary>
    /// 0 until the pool bottom is reached, then 1; guards Touchdown from repeating.
    /// </summary>
    [HideInInspector]
    public int touchdown;

    /// <summary>
    /// Two body points; TrackDepth measures whichever is lower.
    /// </summary>
    public Transform top, bottom;
    private bool alreadyCollidedWater = false;

    [HideInInspector]
    public bool showTutorial;
    /// <summary>
    /// Makes the mid-air tutorial prompt fire once.
    /// </summary>
    private bool askedToStartFlipping = false;


    [HideInInspector]
    public int ducksHitPerfect;

    public TrailRenderer[] trails;

    private float screenHeight;

    [HideInInspector]
    public bool canTapToDiveDeeper;
    /// <summary>
    /// The Android player class and its current activity; TrackDepth calls "showInters" on the
    /// activity.
    /// </summary>
    AndroidJavaClass jc;
    AndroidJavaObject jo;

    /// <summary>
    /// Needs scene objects tagged "pool" and "duck", or the lookups fail here.
    /// </summary>
    IEnumerator Start()
    {
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        pool = GameObject.FindGameObjectWithTag("pool").transform;
        duck_cs = GameObject.FindGameObjectWithTag("duck").GetComponent<Duck>();
        angularDrag = rb.angularDrag;

        if (GM.flipIndex == 4 || GM.flipIndex == 5)
        {
            clockWise = -1;
            flipCount = -1;
        }

        screenHeight = Screen.height;

        // Landing arrows show only with the bullsEye test on, outside the tutorial and below level
        // 15, raised by the pool height.
        if (GM.abtests_cs.AB_bullsEye && !GM.showTutorial && GM.level < 15)
        {
            arrows.gameObject.SetActive(true);
            arrows.position += new Vector3(0, pool.position.y, 0);
        }

        yield return new WaitForSeconds(2.5f);
    }

    void Update()
    {
        // Runs before the early return below, so taps still work underwater; flip type 3 pushes
        // the other way along transform.up. At 60 fps one tap is about 150 × 0.0167 × 5 ≈ 12.5
        // impulse.
        if (GM.abtests_cs.AB_extraMoveUnderwater)
        {
            if (isUnderwater && canTapToDiveDeeper)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    int side = GM.flipIndex != 3 ? 1 : -1;
                    rb.AddForce(transform.up * side * jumpOffPower * Time.deltaTime * 5f, ForceMode.Impulse);
                }
            }
        }

        // Input is skipped while paused except in the tutorial, whose pauses are lifted by taps,
        // and also when dontUpdate is set, underwater, after game over, or within 0.5 of the pool
        // surface.
        if ((Time.timeScale == 0 && !GM.showTutorial) || dontUpdate || isUnderwater || GM.gameover || transform.position.y - pool.position.y < 0.5f) return;

        // The top tenth of the screen is left to the coin panel: on a 1920-pixel screen, taps at y
        // 1728 or higher are ignored.
        bool isTapBelowCoinPanel = Input.mousePosition.y < (screenHeight * 0.9f);

        if (Input.GetMouseButtonDown(0) && isTapBelowCoinPanel && !GM.ta_isShowingTestAppUI)
        {
            // First press crouches; stage 1 then tilts the board until release or the jumpOff
            // trigger.
            if (stage == 0)
            {
                if (GM.handStand)
                    animator.SetBool("sitHands", true);
                else
                    animator.SetBool("sit", true);

                stage++;

                GameObject ring = GameObject.FindGameObjectWithTag("ring");

                if (GM.abtests_cs.AB_stopRedRings && ring != null)
                    ring.transform.DOKill();
            }
            else if (stage > 1)
            {
                //If in tutorial, wait to flip
                if (showTutorial && transform.position.z < 1.5f)
                {
                    // Before z 1.5 a tutorial press pauses and shows a hint instead of tucking.
                    Time.timeScale = 0;
                    GM.tutText.text = GM.loc_cs.texts[35];
                    return;
                }

                // Tucking sets group, which triples the torque in FixedUpdate.
                DisableOtherAnimations();
                animator.SetBool("group", true);
                group = true;
                if (showTutorial && flipCount == 1f)
                {
                    Time.timeScale = 0;
                    GM.tutText.text = GM.loc_cs.texts[11];
                }
            }
        }
        else if (Input.GetMouseButton(0) && showTutorial && isTapBelowCoinPanel && !GM.ta_isShowingTestAppUI)
        {
            if (stage == 1)
            {
                Time.timeScale = 1;

                if (girlPivot.eulerAngles.x >= 20)
                {
                    Time.timeScale = 0;
                    GM.tutHand.gameObject.SetActive(false);
                    GM.tutText.text = GM.loc_cs.texts[8];
                }
            }
            else if (stage > 1 && transform.position.z >= 1.5f)
            {
                Time.timeScale = 1;

                if (flipCount == 1f)
                {
                    Time.timeScale = 0;
                    GM.tutHand.gameObject.SetActive(false);
                    GM.tutText.text = GM.loc_cs.texts[11];
                }
            }
        }
        else if (Input.GetMouseButtonUp(0) && isTapBelowCoinPanel && !GM.ta_isShowingTestAppUI)
        {
            // Release on the board launches the dive; in the tutorial, releasing before 20 degrees
            // of tilt pauses with a hint and stays in stage 1.
            if (stage == 1)
            {
                if (showTutorial && girlPivot.eulerAngles.x < 20)
                {
                    Time.timeScale = 0;
                    GM.tutText.text = GM.loc_cs.texts[10];
                    return;
                }

                if (showTutorial && girlPivot.eulerAngles.x >= 20)
                {
                    Time.timeScale = 1;
                    GM.tutText.text = "";
                }

                stage++;

                DisableOtherAnimations();

                if (GM.frontFlip)
                {
                    animator.SetBool("jumpFront", true);
                }
                else if (GM.handStand)
                {
                    animator.SetBool("ungroup", true);
                }
                else
                {
                    animator.SetBool("jump", true);
                }

                // JumpOff is started from here and from the jumpOff trigger, and stage is raised
                // first, so it runs once per dive.
                StartCoroutine(JumpOff());
            }
            else if (stage > 1)
            {
                //If in tutorial, wait to flip
                if (showTutorial && transform.position.z < 1.5f)
                {
                    Time.timeScale = 1;
                    GM.tutText.text = "";
                    return;
                }
                else
                if (showTutorial && flipCount < 1f)
                {
                    Time.timeScale = 0;
                    GM.tutText.text = GM.loc_cs.texts[10];
                    return;
                }
                else
                if (showTutorial && flipCount == 1f)
                {
                    Time.timeScale = 1;
                    GM.tutorial.gameObject.SetActive(false);
                    showTutorial = false;
                }

                DisableOtherAnimations();
                animator.SetBool("ungroup", true);
                group = false;
            }
        }

        // Fires once, when the diver first passes z 1.5, to pause and ask for the tuck.
        if (showTutorial && transform.position.z > 1.5f && !askedToStartFlipping)
        {
            askedToStartFlipping = true;
            Time.timeScale = 0;
            GM.tutHand.gameObject.SetActive(true);
            GM.tutText.text = GM.loc_cs.texts[9];
        }

        if (stage == 1 && Time.timeScale > 0)
        {
            // sitRotPower grows by 1 a second and is the tilt of a 60th of a second, so the board
            // tilt speeds up the longer the press is held, at any frame rate.
            girlPivot.Rotate(girlPivot.right * sitRotPower * Time.deltaTime * 60);

            sitRotPower += 1 * Time.deltaTime;

            // The arrows are redone while tilting because the launch direction follows the tilt.
            if (GM.abtests_cs.AB_bullsEye && !GM.showTutorial && GM.level < 15)
            {
                CalcArrowsPosition();
            }
        }

        if (!isUnderwater)
        {
            // from 180 to 0
            diveAngle = transform.eulerAngles.x <= 180 ? transform.eulerAngles.x : 360 - transform.eulerAngles.x;

            // Each return below 15 after reaching 15 or more adds 0.5: -0.5 → 0 at the start, then
            // 0.5, 1, and so on.
            if (diveAngle < 15 && !isHalfFlip)
            {
                isHalfFlip = true;
                flipCount += 0.5f;

                // The count is shown only once above zero, so the silent step to 0 at the start is
                // not reported.
                if (flipCount > 0 && ((flipCount == (int)flipCount) || (flipCount == Mathf.Floor(flipCount) + 0.5)))
                {
                    GM.ShowStats(0, flipCount);

                    if (GM.vibrateIsOn && iOSHapticFeedback.Instance.IsSupported())
                    {
                        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
                    }

                    if (GM.soundIsOn)
                        GM.flip.Play();
                }
            }
            else if (diveAngle >= 15)
            {
                // Leaving the band rearms the latch for the next half turn.
                isHalfFlip = false;
            }
        }
    }

    /// <summary>
    /// Getter and setter let DOTween fade GM.wind.volume in JumpOff.
    /// </summary>
    float GetWindVolume()
    {
        return GM.wind.volume;
    }

    void SetWindVolume(float x)
    {
        GM.wind.volume = x;
    }

    void FixedUpdate()
    {
        // The || binds last, so base torque also runs whenever floatUp is set, even underwater.
        if (!rb.isKinematic && !group && !isUnderwater || floatUp)
        {
            rb.AddTorque(clockWise * transform.right * rotPower * Time.deltaTime);
        }
        else if (!rb.isKinematic && group && !isUnderwater)
        {
            rb.AddTorque(clockWise * transform.right * rotPower * rotGroupFactor * Time.deltaTime);
        }

        if (isUnderwater)
        {
            // Buoyancy acts only deeper than 0.5 below the surface.
            if (transform.position.y < pool.position.y - 0.5f)
            {
                rb.AddForce(Vector3.up * floatUpPower * Time.deltaTime);
            }

            // Once rising, drag drains by 1 per second down to 0.75; floatUp keeps the drain going
            // even if the diver sinks again.
            if (rb.velocity.y >= 0 || floatUp)
            {
                if (rb.drag > 0.75f)
                {
                    floatUp = true;
                    rb.drag -= Time.deltaTime;
                }
            }
        }
    }

    /// <summary>
    /// Detaching from the board lets the body move freely; the impulses come one frame after the
    /// body turns non-kinematic.
    /// </summary>
    IEnumerator JumpOff()
    {
        transform.parent = null;

        //Allow movement
        rb.isKinematic = false;

        yield return null;

        // Handstand uses 75% of the jump plus a 50 push along -forward.
        if (GM.handStand)
            rb.AddForce(transform.up * jumpOffPower * 0.75f - transform.forward * 50f, ForceMode.Impulse);
        else
            rb.AddForce(transform.up * jumpOffPower, ForceMode.Impulse);

        // Front flips get a -20 spin impulse signed by clockWise; handstands get an unsigned -60
        // and the body eases up to local y 0.928 over 2.5 s.
        if (GM.frontFlip)
        {
            rb.AddTorque(clockWise * transform.right * -20f, ForceMode.Impulse);
        }
        else if (GM.handStand)
        {
            rb.AddTorque(transform.right * -60f, ForceMode.Impulse);
            diverBody.transform.DOLocalMoveY(0.928f, 2.5f);
        }

        if (GM.vibrateIsOn && iOSHapticFeedback.Instance.IsSupported())
        {
            iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
        }

        if (GM.soundIsOn)
            GM.flip.Play();

        // The wind fades to silence over 1 s, 1.5 s after the jump.
        yield return new WaitForSeconds(1.5f);

        DOTween.To(GetWindVolume, SetWindVolume, 0, 1);
    }

    void OnTriggerEnter(Collider _col)
    {
        if (_col.tag == "water")
        {
            // Both flags stop a second water contact from rescoring the entry.
            if (isUnderwater || alreadyCollidedWater) return;

            isUnderwater = true;
            alreadyCollidedWater = true;

            foreach (TrailRenderer t in trails)
            {
                t.enabled = false;
            }

            DisableOtherAnimations();

            animator.SetBool("ungroup", true);

            //Changing drag
            float oldDiveAngle = diveAngle;

            // Below 4 the angle becomes 2, and below 20 it becomes -45/angle, so 2 gives -22.5 and
            // 10 gives -4.5, which lowers drag; from 20 up the angle raises it.
            if (diveAngle < 4)
            {
                diveAngle = 2;
            }

            if (diveAngle < 20)
            {
                diveAngle = (-45f / diveAngle);
            }

            // With the pool at y -2.3 the base term is 0.75 × 2 = 1.5, so an entry angle of 2
            // gives drag 1.5 - 0.5 = 1.0; a deeper pool lowers the base toward 0.75.
            rb.drag = 0.75f * (1 + 2.3f / (-pool.position.y)) + (diveAngle / 45);
            StartCoroutine(StopSpinning());

            cam_cs.Underwater();

            psBubbles.Play();

            // Bands by entry angle, for example 15 degrees scores 7 and 50 or more scores 0.
            if (oldDiveAngle < 4) entryScore = 10;
            else if (oldDiveAngle < 8) entryScore = 9;
            else if (oldDiveAngle < 12) entryScore = 8;
            else if (oldDiveAngle < 18) entryScore = 7;
            else if (oldDiveAngle < 25) entryScore = 6;
            else if (oldDiveAngle < 30) entryScore = 5;
            else if (oldDiveAngle < 35) entryScore = 4;
            else if (oldDiveAngle < 40) entryScore = 3;
            else if (oldDiveAngle < 45) entryScore = 2;
            else if (oldDiveAngle < 50) entryScore = 1;
            else entryScore = 0;
            GM.ShowStats(2, entryScore);

            if (entryScore == 10)
            {
                GM.ShowAwards(1);
            }
            else if (entryScore == 9)
            {
                GM.ShowAwards(5);
            }

            StartCoroutine(TrackDepth());

            if (GM.soundIsOn)
            {
                // Scores above 5 play the small splash, others the big one, each faded out over 1
                // s.
                if (entryScore > 5)
                {
                    GM.splashSmall.Play();
                    DOTween.To(() => GM.splashSmall.volume, x => GM.splashSmall.volume = x, 0, 1);
                }
                else
                {
                    GM.splashBig.Play();
                    DOTween.To(() => GM.splashBig.volume, x => GM.splashBig.volume = x, 0, 1);
                }
                GM.underwater.Play();
                GM.street.Stop();
            }
        }
        else if (_col.tag == "jumpOff")
        {
            // Reaching this trigger while still tilting launches the dive the same way a release
            // does.
            if (stage == 1)
            {
                stage++;

                DisableOtherAnimations();

                if (GM.frontFlip)
                {
                    animator.SetBool("jumpFront", true);
                }
                else if (GM.handStand)
                {
                    animator.SetBool("ungroup", true);
                }
                else
                {
                    animator.SetBool("jump", true);
                }

                StartCoroutine(JumpOff());
            }
        }
    }

    void OnCollisionEnter(Collision _col)
    {
        if (_col.gameObject.tag == "ground" || _col.gameObject.tag == "ring")
        {
            if (!GM.gameover)
            {
                // Hitting ground or a ring more than 1 below the surface is ignored, so the dive
                // continues.
                if (isUnderwater)
                {
                    if (pool.position.y - transform.position.y > 1f)
                    {
                        return;
                    }
                }

                StartCoroutine(GM.GameOver(0));

                Debug.LogError("失败哦");

                if (GM.vibrateIsOn && iOSHapticFeedback.Instance.IsSupported())
                {
                    iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
                }

                // The frozen body and disabled collider stop further contacts; the detached
                // demolition object takes over visually.
                rb.isKinematic = true;
                col.enabled = false;

                diverBody.SetActive(false);

                demolition.transform.parent = null;
                demolition.SetActive(true);

                // This rb is each debris body, not the diver's field; each gets an impulse with y
                // between -1 and -0.1.
                foreach (Rigidbody rb in rbs)
                {
                    rb.AddForce(new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1, -0.1f), UnityEngine.Random.Range(-1f, 1f)), ForceMode.Impulse);
                }

                if (isUnderwater)
                {
                    cam_cs.OnDestroyInWater();
                }
                if (GM.soundIsOn)
                    GM.death.Play();
            }
        }
        else if (_col.gameObject.tag == "duck")
        {
            if (!GM.gameover)
            {
                // Untagging stops one duck from being counted twice.
                _col.gameObject.tag = "Untagged";
                StartCoroutine(duck_cs.TrackDepth());

                // A hit within 0.25 on z of the duck's center counts as perfect.
                if (Mathf.Abs(_col.contacts[0].point.z - _col.gameObject.transform.position.z) < 0.25f)
                {
                    ducksHitPerfect++;
                    StartCoroutine(duck_cs.HugDiver());
                    GM.ShowAwards(6);
                }

                ducksHit++;
                GM.ShowStats(1, ducksHit);

                GM.ShowAwards(3);
            }
        }
        else if (_col.gameObject.tag == "bottom" && touchdown != 1)
        {
            Touchdown();
        }
    }

    void Touchdown()
    {
        // Touchdown is reached by collision or by depth, so this guard keeps it to once.
        if (touchdown == 1) return;

        touchdown = 1;

        GM.ShowStats(4, 1);
        GM.ShowAwards(2);

        cam_cs.lookAt = false;
        // The camera stops looking at the diver during the 1 s shake and looks again when it ends.
        cam_cs.transform.DOShakeRotation(1f, 10, 10, 90, true).OnComplete(() => { cam_cs.lookAt = true; });

        if (GM.soundIsOn)
            GM.touchdown.Play();
    }

    void OnTriggerExit(Collider _col)
    {
        if (_col.tag == "ring")
        {
            GM.ShowAwards(0);
        }
    }

    /// <summary>
    /// Samples every 0.1 s while the lowest point keeps sinking. depth only decreases and is shown
    /// positive: 3.4 below the surface floors to -4 and shows 4. The first sample that is not lower
    /// ends the dive with GM.GameOver(1).
    /// </summary>
    IEnumerator TrackDepth()
    {
        Debug.LogError("成功");

        jo.Call("showInters");

        var current = top.position.y <= bottom.position.y ? top : bottom;    

        while (posYPrev > current.position.y)
        {
            current = top.position.y <= bottom.position.y ? top : bottom;    


            if (Mathf.FloorToInt(current.position.y - pool.position.y) < depth)
            {
                depth = Mathf.FloorToInt(current.position.y - pool.position.y);
                GM.ShowStats(3, depth * -1);
            }
            
            if (GM.abtests_cs.AB_extraMoveUnderwater)
            {
                // After level 1, deeper than 5 and once the last 0.1 s drop is under 0.2, the
                // tap-deeper prompt starts if it is not already playing.
                if (GM.level > 1
                && depth < -5
                && current.position.y - posYPrev > -0.2f //i.e. trigger tap to dive deeper only at a certain depth
                && !GM.tapDeeperIsPlaying)
                {
                    StartCoroutine(GM.TapToDiveDeeper());
				}
            }

            posYPrev = current.position.y;

            // 24.8 below the surface counts as reaching the bottom, even without a collision.
            if (current.position.y - pool.position.y <= -24.8f) Touchdown();
            
            yield return new WaitForSeconds(0.1f);
        }

        current = top.position.y <= bottom.position.y ? top : bottom;    

        if (current.position.y - pool.position.y <= -24.8f) Touchdown();

        StartCoroutine(GM.GameOver(1));
    }

    /// <summary>
    /// Underwater tuck: drag resets to 0.75 and a small torque is added.
    /// </summary>
    public void GroupUnderwater()
    {
        DisableOtherAnimations();
        animator.SetBool("group", true);
        group = true;

        rb.drag = 0.75f;

        rb.AddTorque(transform.right * rotPower * Time.deltaTime);
    }

    IEnumerator StopSpinning()
    {
        rb.angularVelocity = Vector3.zero;
        yield return new WaitForFixedUpdate();
    }

    /// <summary>
    /// Sets every animator parameter to false so only the next state's bool is true.
    /// </summary>
    public void DisableOtherAnimations(string _param = "")
    {
        foreach (AnimatorControllerParameter elem in animator.parameters)
        {
            animator.SetBool(elem.name, false);
        }
    }

    /// <summary>
    /// Simulates a throw at 7 along transform.up under 9.81 gravity in steps of four frames until
    /// it falls below the pool height, then moves the arrows to that z only.
    /// </summary>
    private void CalcArrowsPosition()
    {
        Vector3 landing = transform.position;
        Vector3 vel = transform.up * arrowFactor;

        while (landing.y > pool.position.y)
        {
            vel.y -= 9.81f * Time.deltaTime * 4f;
            landing += vel * Time.deltaTime * 4f;

            // With time stopped deltaTime is 0 and landing would never change, so the loop stops.
            if (Time.timeScale == 0) break;
        }

        Vector3 newPosition = arrows.position;

        newPosition.z = landing.z;

        arrows.position = newPosition;
    }
}
