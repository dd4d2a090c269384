/*
 * Drives one conversation between two animals as a timed state machine. Init randomizes turn
 * timers, dialog type and turn count, then orders the pair as left and right by the given angle.
 * It starts the first actions, separates the animals' depths and sets the state to InProgress. The
 * owner must then call Update each frame, which counts down timers, sends animals back to walking
 * and calls EndDialog. In a Short dialog both animals act at once and leave on their own timers.
 * In a Long dialog they take turns, one acting while the other waits, until the turn count is
 * reached or one stops talking.
 */
using Spine;
using System;
using UnityEngine;

public class AnimalDialog
{
    /// <summary>
    /// Both are overwritten in Init. Afterwards each holds the seconds left in that animal's
    /// current turn, and CommunicateEmoji also reads it as how long to show the emoji.
    /// </summary>
    float animalLeftTimer = 1f;
    float animalRightTimer = 1f;

    /// <summary>
    /// The float overload of Random.Range includes both ends, so a turn lasts from 2.5 to 5
    /// seconds.
    /// </summary>
    float communicateMin = 2.5f;
    float communicateMax = 5f;
    /// <summary>
    /// Used by Init to decide sides. Below 30 the first animal is left, and above 150 it is right.
    /// </summary>
    float minCommunicateAngle = 30f;
    float maxCommunicateAngle = 150f;
    /// <summary>
    /// The int overload of Random.Range excludes its upper bound, so iterations is 2, 3 or 4.
    /// </summary>
    int minIterations = 2;
    int maxIterations = 5;

    public AnimalDialogState state = AnimalDialogState.WaitForStart;

    BaseAnimalBehaviour animalLeft;
    BaseAnimalBehaviour animalRight;

    DialogType dialogType;

    int iterations = 1;

    /// <summary>
    /// Names the animal that is waiting. Update counts down the timer of the other, speaking
    /// animal.
    /// </summary>
    WaitingSide waitingSide;

    /// <summary>
    /// Counts calls to WaitForResponse, including the first one from Init. Update compares it with
    /// iterations to end a Long dialog.
    /// </summary>
    int iterationCount;

    /// <summary>
    /// Timers and iterations are drawn before the sides are set. The sides must be set before
    /// InitNewDialogAction and WaitForResponse run, because both compare their argument with
    /// animalLeft.
    /// </summary>
    public void Init(BaseAnimalBehaviour _animal1, BaseAnimalBehaviour _animal2, float _angle)
    {
        animalLeftTimer = UnityEngine.Random.Range(communicateMin, communicateMax);
        animalRightTimer = UnityEngine.Random.Range(communicateMin, communicateMax);
        // The cast yields a valid member only while DialogType values are numbered from 0 without
        // gaps.
        dialogType = (DialogType)UnityEngine.Random.Range(0, Enum.GetNames(typeof(DialogType)).Length);
        iterations = UnityEngine.Random.Range(minIterations, maxIterations);

        _animal1.animController.ResetTrack(_animal1.baseAnimList.TrackMovement);
        _animal2.animController.ResetTrack(_animal2.baseAnimList.TrackMovement);

        if (_angle < minCommunicateAngle)
        {
            animalLeft = _animal1;
            animalRight = _animal2;
        }
        if (_angle > maxCommunicateAngle)
        {
            animalRight = _animal1;
            animalLeft = _animal2;
        }

        // Short starts both animals acting together. Long starts the left one acting and the right
        // one waiting, which sets waitingSide to Right and iterationCount to 1.
        if (dialogType == DialogType.Short)
        {
            InitNewDialogAction(animalLeft);
            InitNewDialogAction(animalRight);
        }
        else
        {
            InitNewDialogAction(animalLeft);
            WaitForResponse(animalRight);
        }

        // When the two depths differ by 0.01 or less, each is moved 0.03 in opposite directions,
        // leaving at least 0.06 between them. Example: with z of 1.00 and 1.005, animal1 is not
        // the larger, so it goes to 0.97 and animal2 goes to 1.035.
        float _z = _animal1.transform.position.z - _animal2.transform.position.z;

        if (_z >= -0.01f && _z <= 0.01f)
        {
            if (_animal1.transform.position.z >= _animal2.transform.position.z)
            {
                _animal1.transform.position += new Vector3(0, 0, 0.03f);
                _animal2.transform.position -= new Vector3(0, 0, 0.03f);
            }
            else
            {
                _animal1.transform.position -= new Vector3(0, 0, 0.03f);
                _animal2.transform.position += new Vector3(0, 0, 0.03f);
            }
        }

        // Each animal is told about the other before StartDialog marks the dialog InProgress.
        // Until that point Update does nothing.
        _animal1.InteractWithOtherAnimal(_animal2);
        _animal2.InteractWithOtherAnimal(_animal1);

        StartDialog();
    }

    public void StartDialog()
    {
        state = AnimalDialogState.InProgress;
    }

    /// <summary>
    /// Clearing both references and leaving InProgress makes later Update calls do nothing. It does
    /// not change the animals' states, so Update sets them to Walking first where needed.
    /// </summary>
    public void EndDialog()
    {
        state = AnimalDialogState.Completed;
        animalLeft = null;
        animalRight = null;
    }

    /// <summary>
    /// Queues the waiting animal's facing, response and emotion animations and counts one more
    /// turn. The left animal faces Right and the right one faces Left, the same facings
    /// InitNewDialogAction uses.
    /// </summary>
    void WaitForResponse(BaseAnimalBehaviour _animal)
    {
        if (_animal == animalLeft)
        {
            animalLeft.PlayAnimation(Animations.IdleDirectional, true, Direction.Right, false, false);
            waitingSide = WaitingSide.Left;
            animalLeft.PlayAnimation(Animations.DirectionResponse, true, Direction.Right, false, false);
        }
        else
        {
            _animal.PlayAnimation(Animations.IdleDirectional, true, Direction.Left, false, false);
            waitingSide = WaitingSide.Right;
            _animal.PlayAnimation(Animations.DirectionResponse, true, Direction.Left, false, false);
        }

        _animal.PlayAnimation(Animations.ComunicationEmotions, true, Direction.Neutral, false, false);
        iterationCount++;
    }

    /// <summary>
    /// Starts one speaking turn by drawing a fresh timer for the given animal and then picking what
    /// it does. The timer must be reset before CommunicateEmoji runs, because that method uses it
    /// as the emoji's display time.
    /// </summary>
    void InitNewDialogAction(BaseAnimalBehaviour _animal)
    {
        DialogAction action = (DialogAction)UnityEngine.Random.Range(0, Enum.GetNames(typeof(DialogAction)).Length);

        if (_animal == animalLeft)
        {
            animalLeftTimer = UnityEngine.Random.Range(communicateMin, communicateMax);
        }
        else
        {
            animalRightTimer = UnityEngine.Random.Range(communicateMin, communicateMax);
        }

        // In a Long dialog the action drawn above is always replaced with Emoji.
        if (dialogType == DialogType.Long)
            action = DialogAction.Emoji;

        switch (dialogType)
        {
            case DialogType.Short:
                switch (action)
                {
                    case DialogAction.Animation:
                        if (_animal == animalLeft)
                        {
                            animalLeft.PlayAnimation(Animations.DirectionAnim, true, Direction.Right, false, false);
                        }
                        else
                        {
                            animalRight.PlayAnimation(Animations.DirectionAnim, true, Direction.Left, false, false);
                        }
                        _animal.PlayAnimation(Animations.Idle, true, Direction.Neutral, true, false);
                        _animal.PlayAnimation(Animations.ComunicationEmotions, true, Direction.Neutral, false, false);
                        _animal.PlayAnimation(Animations.Neutral, true, Direction.Neutral, true, false);
                        break;
                    case DialogAction.Emoji:
                        CommunicateEmoji(_animal);
                        if (_animal == animalLeft)
                        {
                            animalLeft.PlayAnimation(Animations.DirectionAnim, true, Direction.Right, false, false);
                        }
                        else
                        {
                            animalRight.PlayAnimation(Animations.DirectionAnim, true, Direction.Left, false, false);
                        }
                        _animal.PlayAnimation(Animations.ComunicationEmotions, false, Direction.Neutral, false, false);
                        _animal.PlayAnimation(Animations.Neutral, true, Direction.Neutral, true, false);
                        break;
                }
                break;
            case DialogType.Long:
                switch (action)
                {
                    case DialogAction.Animation:
                        if (_animal == animalLeft)
                        {
                            animalLeft.PlayAnimation(Animations.DirectionAnim, true, Direction.Right, false, false);
                        }
                        else
                        {
                            animalRight.PlayAnimation(Animations.DirectionAnim, true, Direction.Left, false, false);
                        }
                        _animal.PlayAnimation(Animations.ComunicationEmotions, true, Direction.Neutral, false, false);
                        break;
                    case DialogAction.Emoji:
                        CommunicateEmoji(_animal);
                        _animal.PlayAnimation(Animations.Talk, true, Direction.Neutral, false, false);
                        if (_animal == animalLeft)
                        {
                            animalLeft.PlayAnimation(Animations.IdleDirectional, true, Direction.Right, false, false);
                        }
                        else
                        {
                            animalRight.PlayAnimation(Animations.IdleDirectional, true, Direction.Left, false, false);
                        }
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Shows a random emoji for the speaker's current timer and plays the conversation sound at its
    /// x position. Any animal other than animalLeft, including one outside this dialog, gets
    /// animalRightTimer.
    /// </summary>
    public void CommunicateEmoji(BaseAnimalBehaviour _animal)
    {
        float _time = animalRightTimer;
        if (_animal == animalLeft)
        {
            _time = animalLeftTimer;
        }
        _animal.mindBubble.ShowRandomEmoji(_time);

        SoundController.instance.PlaySound(Sounds.AnimalConversation, 1, true, _animal.transform.position.x, 0);
    }

    /// <summary>
    /// Only InProgress does anything. In WaitForStart or Completed, Update has no effect, including
    /// before Init or after EndDialog.
    /// </summary>
    public void Update()
    {
        switch (state)
        {
            case AnimalDialogState.InProgress:
                switch (dialogType)
                {
                    case DialogType.Short:
                        // Each side is handled on its own. When a timer runs out, that animal
                        // returns to Walking and is dropped, and the method returns so the other
                        // side is checked next frame. An animal that left Talking for another
                        // reason is dropped without changing its state.
                        if (animalLeft != null)
                        {
                            animalLeftTimer -= Time.deltaTime;
                            if (animalLeftTimer <= 0)
                            {
                                animalLeft.SetState(AnimalState.Walking);
                                animalLeft = null;
                                return;
                            }
                            else
                            {
                                if (animalLeft.State != AnimalState.Talking)
                                {
                                    animalLeft = null;
                                }
                            }
                        }
                        if (animalRight != null)
                        {
                            animalRightTimer -= Time.deltaTime;
                            if (animalRightTimer <= 0)
                            {
                                animalRight.SetState(AnimalState.Walking);
                                animalRight = null;
                                return;
                            }
                            else
                            {
                                if (animalRight.State != AnimalState.Talking)
                                {
                                    animalRight = null;
                                }
                            }
                        }

                        // The dialog ends only once both sides have been dropped.
                        if (animalLeft == null && animalRight == null)
                            EndDialog();
                        break;
                    case DialogType.Long:
                        // If either animal has stopped talking, the other is sent walking and the
                        // dialog ends at once.
                        if (animalLeft != null && animalRight != null)
                        {
                            if (animalRight.State != AnimalState.Talking)
                            {
                                animalLeft.SetState(AnimalState.Walking);
                                EndDialog();
                            }
                            else if (animalLeft.State != AnimalState.Talking)
                            {
                                animalRight.SetState(AnimalState.Walking);
                                EndDialog();
                            }
                            else
                            {
                                // Trace with iterations 2: Init leaves waitingSide Right and
                                // iterationCount 1. When animalLeftTimer expires, 1 < 2, so the
                                // right animal speaks, the left waits and the count becomes 2.
                                // When animalRightTimer expires, 2 >= 2 ends the dialog, so
                                // iterations is the total number of turns.
                                switch (waitingSide)
                                {
                                    case WaitingSide.Left:
                                        animalRightTimer -= Time.deltaTime;
                                        if (animalRightTimer <= 0)
                                        {
                                            if (iterationCount >= iterations)
                                            {
                                                animalLeft.SetState(AnimalState.Walking);
                                                animalRight.SetState(AnimalState.Walking);
                                                EndDialog();
                                                // This break leaves the inner switch, so no new turn
                                                // starts after EndDialog.
                                                break;
                                            }
                                            InitNewDialogAction(animalLeft);
                                            WaitForResponse(animalRight);
                                        }
                                        break;
                                    case WaitingSide.Right:
                                        animalLeftTimer -= Time.deltaTime;
                                        if (animalLeftTimer <= 0)
                                        {
                                            if (iterationCount >= iterations)
                                            {
                                                animalLeft.SetState(AnimalState.Walking);
                                                animalRight.SetState(AnimalState.Walking);
                                                EndDialog();
                                                break;
                                            }
                                            InitNewDialogAction(animalRight);
                                            WaitForResponse(animalLeft);
                                        }
                                        break;
                                }
                            }
                        }
                        break;
                }
                break;
        }
    }
}
