/*
 * Moves the mayor step by step around a rectangle of four corner points, choosing a random
 * direction each lap. On the x = +halfLength side it stops at two inspection points, one per
 * player. At each stop it calls CheckWaving, plays the waving animation and sound for
 * wavingDuration, then calls CheckLikes and plays a good or bad sound; it moves on once
 * inspectionDuration has passed. Reaching the base point on the opposite side starts a new lap and
 * clears the inspected flags. Nothing moves while a StartMenu exists and has not started, or after
 * the game is over.
 */
using System.Collections.Generic;
using UnityEngine;

public class MayorDriver : MonoBehaviour
{
    public MainController mainController;
    public GameObject mayorObject;

    Animator anim;
    int wavingHash;

    Rigidbody mRigidbody;

    List<Vector3> mTurningPoints = new List<Vector3>();
    int mNextTPIndex;

    bool mAtBase;

    bool inspectingLeaves = false;
    bool oneInspected = false;
    bool twoInspected = false;

    Vector3 basePoint;

    Vector3 inspectionPoint1;
    Vector3 inspectionPoint2;

    Vector3 mVelocity;

    Direction mDirection;

    bool mInspecting;

    bool is_waving = false;

    AudioSource sound_good;
    AudioSource sound_bad;
    AudioSource sound_wave;

    float inspectionStart;

    int inspectionPlayer = 1;

    /// <summary>
    /// Height used for every path point.
    /// </summary>
    static float yAxis = 0.8f;

    /// <summary>
    /// Used to determine the distance from the side of the rectangle the points will be placed on for the mayor to inspect
    /// </summary>
    float inspectionPointOffset = 23;

    /// <summary>
    /// The centre point of the rectangle around which the mayor will drive.
    /// </summary>
    private Vector3 centerPoint = new Vector3(-2.5f, 0, 0);
    /// <summary>
    /// The distance between the centre point and the side of the rectangle.
    /// </summary>
    private float halfLength = 17.5f;
    /// <summary>
    /// The distance between the centre point and the side of the rectangle.
    /// </summary>
    private float halfWidth = 30f;
    /// <summary>
    /// The speed of the mayor.
    /// </summary>
    public float speed = 0.2f;
    /// <summary>
    /// The angle in which the mayor will turn.
    /// </summary>
    private float turningAngle = 90;

    /// <summary>
    /// The threshold distance for deciding if the mayor has reached a point.
    /// </summary>
    public float thresholdDistance = 0.1f;

    public float inspectionDuration = 3.0f;
    public float wavingDuration = 1.5f;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
        mRigidbody = GetComponent<Rigidbody>();
        mNextTPIndex = 0;

        basePoint = centerPoint + new Vector3(-halfLength, yAxis, 0);
        mRigidbody.position = basePoint;

        // With the defaults, both points lie at z = 30 - 23 = 7 units either side of the centre,
        // on the far long side from the base.
        inspectionPoint1 = centerPoint + new Vector3(halfLength, yAxis, -halfWidth + inspectionPointOffset);
        inspectionPoint2 = centerPoint + new Vector3(halfLength, yAxis, halfWidth - inspectionPointOffset);

        mDirection = NewDirection();

        wavingHash = Animator.StringToHash("Waving");

        sound_good = GameObject.Find("mayoraudio_good").GetComponent<AudioSource>();
        sound_bad = GameObject.Find("mayoraudio_bad").GetComponent<AudioSource>();
        sound_wave = GameObject.Find("mayoraudio_waving").GetComponent<AudioSource>();
    }

    void FixedUpdate()
    {
        // Searches for a StartMenu on every physics step; if none exists, movement is not held
        // back.
        StartMenu menu = FindObjectOfType<StartMenu>();
        if (menu && !menu.started)
            return;

        if (mainController.gameOver)
            return;
        
        // During an inspection the method returns before the movement step, so the mayor stands
        // still. With the defaults that is 1.5 s of waving, then leaf checking until 3 s.
        if (mInspecting)
        {
            if (Time.time - inspectionStart > inspectionDuration)
            {
                inspectingLeaves = false;
                mInspecting = false;
                sound_wave.Stop();
            }
            else
            {

                if (!inspectingLeaves)
                {
                    // Inspecting the player
                    if (!is_waving)
                    {
                        sound_wave.Play();
                        is_waving = true;
                    }
                    anim.SetBool(wavingHash, true);
                    // After the wave phase the likes are settled once; setting inspectingLeaves
                    // keeps this block from running again in the same stop.
                    if (Time.time - inspectionStart > wavingDuration)
                    {
                        is_waving = false;
                        anim.SetBool(wavingHash, false);
                        sound_wave.Stop();
                        inspectingLeaves = true;
                        // Starts as true, and CheckLikes returns true when the player has fewer
                        // than 200 leaves.
                        bool happy = true;
                        if (inspectionPlayer == 1)
                        {
                            happy = mainController.CheckLikes(1);
                        }
                        else if (inspectionPlayer == 2)
                        {
                            happy = mainController.CheckLikes(2);
                        }

                        if (inspectionPlayer == 1 || inspectionPlayer == 2)
                        {
                            if (happy)
                            {
                                sound_good.Play();
                            }
                            else
                            {
                                sound_bad.Play();
                            }
                        }
                    }
                }
            }
            return;
        }

        // mAtBase keeps the lap reset from firing twice at the base; the next point reached clears
        // it.
        if (WithinDistance(basePoint) && !mAtBase)
        {
            mAtBase = true;
            inspectionStart = Time.time;
            // mNextTPIndex is not reset; after four corners it has wrapped to 0, so the new list's
            // first corner comes next.
            mDirection = NewDirection();
        }

        else if (WithinDistance(inspectionPoint1) && !oneInspected)
        {
            mAtBase = false;
            oneInspected = true;
            mInspecting = true;
            inspectionStart = Time.time;
            // Snaps exactly onto the point so rounding drift from repeated steps does not build
            // up.
            mRigidbody.position = inspectionPoint1;
            inspectionPlayer = 1;
            mainController.CheckWaving(1);
        }
        else if (WithinDistance(inspectionPoint2) && !twoInspected)
        {
            mAtBase = false;
            twoInspected = true;
            mInspecting = true;
            inspectionStart = Time.time;
            mRigidbody.position = inspectionPoint2;
            inspectionPlayer = 2;
            mainController.CheckWaving(2);
        }

        else if (WithinDistance(mTurningPoints[mNextTPIndex]))
        {
            mAtBase = false;
            Turn();
            mRigidbody.position = mTurningPoints[mNextTPIndex];
            mNextTPIndex++;
            // Wraps back to 0 after the fourth corner.
            mNextTPIndex = mNextTPIndex == mTurningPoints.Count ? 0 : mNextTPIndex;
        }

        // Velocity is added once per physics step without Time scaling. Points are found only when
        // a step lands within thresholdDistance; with speed 0.2, each default leg length, such as
        // 30 = 150 steps, is a whole number of steps.
        mRigidbody.position = mRigidbody.position + mVelocity;
    }

    private bool WithinDistance(Vector3 turningPoint)
    {
        float distance = Vector3.Distance(mRigidbody.position, turningPoint);
        return distance < thresholdDistance;
    }

    /// <summary>
    /// Rotates the velocity and the model's facing by the same ±90 degrees about y. For clockwise,
    /// +z becomes +x, which leads from corner E to corner F.
    /// </summary>
    private void Turn()
    {
        if (mDirection == Direction.CW)
        {
            mVelocity = Quaternion.Euler(0, turningAngle, 0) * mVelocity;
            Quaternion original = gameObject.transform.rotation;
            gameObject.transform.rotation = original * Quaternion.AngleAxis(turningAngle, Vector3.up);
        }
        else
        {
            mVelocity = Quaternion.Euler(0, -turningAngle, 0) * mVelocity;
            Quaternion original = gameObject.transform.rotation;
            gameObject.transform.rotation = original * Quaternion.AngleAxis(-turningAngle, Vector3.up);
        }
    }

    private Direction NewDirection()
    {

        // Picks either direction with equal chance.
        Direction myDir = Random.value <= 0.5f ? Direction.CW : Direction.CCW;

        oneInspected = false;
        twoInspected = false;

        mTurningPoints.Clear();
        // With the defaults the corners are E (-20, 30), F (15, 30), G (15, -30) and H (-20, -30)
        // in x and z.
        Vector3 TPE = centerPoint + new Vector3(-halfLength, yAxis, halfWidth);
        Vector3 TPF = centerPoint + new Vector3(halfLength, yAxis, halfWidth);
        Vector3 TPG = centerPoint + new Vector3(halfLength, yAxis, -halfWidth);
        Vector3 TPH = centerPoint + new Vector3(-halfLength, yAxis, -halfWidth);

        if (myDir == Direction.CW)
        {
            // Sets the facing outright instead of turning from the current one, so it matches the
            // starting velocity: +z toward E for clockwise, -z toward H otherwise.
            gameObject.transform.rotation = Quaternion.AngleAxis(-turningAngle, Vector3.up);
            mVelocity = new Vector3(0, 0, speed);
            mTurningPoints.Add(TPE);
            mTurningPoints.Add(TPF);
            mTurningPoints.Add(TPG);
            mTurningPoints.Add(TPH);
        }
        else
        {
            gameObject.transform.rotation = Quaternion.AngleAxis(turningAngle, Vector3.up);
            mVelocity = new Vector3(0, 0, -speed);
            mTurningPoints.Add(TPH);
            mTurningPoints.Add(TPG);
            mTurningPoints.Add(TPF);
            mTurningPoints.Add(TPE);
        }
        return myDir;
    }
}
