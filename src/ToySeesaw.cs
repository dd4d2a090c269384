/*
 * Runs a two-seat seesaw that, once both seats hold animals, tilts back and forth and launches the
 * rising animal into a jump at each end. side picks the active seat, index 1 when side > 0 and 0
 * otherwise. Update returns early unless that seat is equipped. Each frame it either advances a
 * jump or tilts the pivot, then places both seated animals. Taps either fill an empty seat or
 * queue a trick spin for the next jump.
 */
using System.Linq;
using UnityEngine;
public class ToySeesaw : MonoBehaviour, ITouchable
{
   
    public Transform pivotTransform;
    /// <summary>
    /// +1 or -1. It gives the tilt direction and which seat is active, and is flipped after each
    /// jump.
    /// </summary>
    public int side = 1;
    public float rotationLimit = 15;
    float rot;
    public float speedMultiplier = 2;
    public float jumpVelocity = 5;
    public float jumpHeight = 2;
    float midairY;
    bool midair;
    float jumpTimer;
    public float noInteractionTimer;
    public ToySeesawBase[] seats;

    public float[] trickRotations;
    float trickRotation;
    float queuedTrickRotation;
    float animalRotation;

    // Start is called before the first frame update
    void Start()
    {
        // Begins fully tilted at -rotationLimit. Since side starts at 1, the first tilt runs
        // toward +rotationLimit.
        rot = -rotationLimit;
        pivotTransform.eulerAngles = new Vector3(0, 0, rot);
    }
    public void OnTouch(DorvaraTouch touch)
    {
        // Gives each equipped seat (only the first two are checked) a random timer between 0 and 1
        // second.
        for (int i = 0; i < 2; i++)
        {
            if (seats[i].state == ToyState.Equipped)
            {
                seats[i].equipedTimer = Random.Range(0, 1f);
            }
        }

        // Picks the unequipped seat nearest the touch's starting point and hands it the touch.
        // Only when both seats are full does the tap queue a random trick rotation.
        ToySeesawBase seat = seats.Where(s => s.state != ToyState.Equipped).OrderBy(s => Vector3.Distance(s.transform.position, touch.startPos)).FirstOrDefault();

        if (seat != null)
        {
            seat.hoverFeedback.hoverTouch = touch;
            return;
        }
        queuedTrickRotation = trickRotations[Random.Range(0, trickRotations.Length)];

    }
    // Update is called once per frame
    public void Update()
    {
        int index = side > 0 ? 1 : 0;

        bool equipped = seats.All(s => s.state == ToyState.Equipped);

        if (seats[index].state != ToyState.Equipped)
            return;
        if (midair) //zýplama
        {
            jumpTimer += Time.deltaTime;
            // A parabola from zero to zero gives only a height offset, which rises to jumpHeight
            // and back over one second of jumpTimer. The spin grows linearly to trickRotation.
            midairY = World.Parabola(Vector3.zero, Vector3.zero, jumpHeight, jumpTimer).y;
            animalRotation = trickRotation * jumpTimer;
            if (jumpTimer >= 1)
            {
                animalRotation = 0;
                midairY = 0;
                midair = false;
                // Landing flips side, so the tilt reverses and the other seat becomes active. The
                // animal that just jumped plays the swing facing the new side.
                side = -side;

                if (side > 0)
                {
                    seats[index].animal.PlayAnimation(Animations.Neutral, true, Direction.Right, false);
                    seats[index].animal.PlayAnimation(Animations.SwingDirectional, true, Direction.Right, false);
                }
                else
                {
                    seats[index].animal.PlayAnimation(Animations.Neutral, true, Direction.Left, false);
                    seats[index].animal.PlayAnimation(Animations.SwingDirectional, true, Direction.Left, false);
                }
            }
        }
        else if (equipped) // ileri geri sallama
        {
            pivotTransform.eulerAngles = new Vector3(0, 0, rot);
            // Rotates speedMultiplier degrees per second. For example, with a limit of 15 and a
            // multiplier of 2, a full swing from -15 to +15 takes 15 seconds.
            rot += Time.deltaTime * speedMultiplier * side;

            seats[index].animal.PlayAnimation(Animations.InTheAir, true, (Direction)index, false);
            seats[index].animal.PlayAnimation(Animations.ClickEmotions, true, (Direction)index, false);

            // Past the limit, the angle is clamped and a jump begins. The queued trick is used up
            // here, so each tap's spin applies to one jump only.
            if (Mathf.Abs(rot) > rotationLimit)
            {
                rot = rotationLimit * side;
                midairY = 0;
                midair = true;
                jumpTimer = 0;
                trickRotation = queuedTrickRotation;
                queuedTrickRotation = 0;

                SoundController.instance.PlaySound(Sounds.AnimalJump, 2, true, transform.position.x);
                SoundController.instance.PlaySound(Sounds.SeesawSwings, 2, true, transform.position.x);
            }
        }
            
        for (int i = 0; i < 2; i++)
        {
            if (seats[i].state == ToyState.Equipped)
            {
                // Both animals sit 0.6 above their seats. Only the active seat's animal gets the
                // jump height and spin; the other stays upright.
                seats[i].animal.transform.position = seats[i].transform.position + (index != i ? Vector3.zero : Vector3.up * midairY) + Vector3.up * 0.6f;
                seats[i].animal.transform.rotation = index == i ? Quaternion.Euler(0, 0, animalRotation) : Quaternion.identity;
            }
        }
    }


}
