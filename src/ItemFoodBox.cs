/*
 * A food item the player drags onto an animal. While held, it follows the finger, scrolls the
 * camera near the screen edges and stops a walking animal under it that can eat. Dropping it on
 * such an animal sets that animal eating and hides the item until the animal leaves the eating
 * state; otherwise it slides back to where the grab began. Baby colliders stay off from the grab
 * until a drop, a feed or a cancel switches them back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemFoodBox : ItemBehaviour
{
    private BaseAnimalBehaviour animal;    
    public string TagFilter = "";

    Vector3 touchOffset;

    Vector2 adSize;
    CanvasScaler cs;
    float adHeightRatio;
    float adCanvasHeight;
    public override void Start()
    {
        base.Start();

        // Converts the ad height from pixels to canvas reference units: an ad 100 px tall on a
        // 1000 px screen with a 1920 reference height gives 192.
        adSize = Common.GetAdsRealSize();
        cs = gameObject.GetComponentInParent<CanvasScaler>();
        adHeightRatio = adSize.y / Screen.height;
        adCanvasHeight = adHeightRatio * cs.referenceResolution.y;
    }

    public override void OnTouch(DorvaraTouch _touch)
    {
        // Locked while the fed animal eats.
        if (state == ItemState.Hidden)
        {
            return;
        }
        // A grab on the way back keeps the home point.
        if (state != ItemState.Returning)
        {
            initialPos = transform.position;
        }
        // The offset keeps the item where it was relative to the finger instead of jumping its
        // centre onto it.
        touchOffset = transform.position - _touch.screenPos;
        base.OnTouch(_touch);

        World.SetBabyCollidersActive(false);

        SoundController.instance.PlaySound(Sounds.Pop);
    }

    public override void CancelInteraction()
    {
        base.CancelInteraction();

        World.SetBabyCollidersActive(true);
    }

    public override void Update()
    {
        switch (state)
        {
            case ItemState.Dragging:
                // Positions here are in screen pixels; the item is turned into a world point only
                // for the overlap test below.
                transform.position = touch.screenPos + touchOffset;
                if (touch.touch.position.x > Screen.width - 128)
                {
                    // Within 128 px of the right edge, the camera scrolls at up to 16 units per
                    // second, scaled by how deep the finger is: 64 px from the edge gives rate
                    // 0.5, or 8 units per second.
                    float rate = (touch.touch.position.x - (Screen.width - 128)) / 128;
                    World.instance.camMovement.MovePosition(Time.deltaTime * 16 * rate);
                }
                else if (touch.touch.position.x < 128)
                {
                    float rate = (128 - touch.touch.position.x) / 128;
                    World.instance.camMovement.MovePosition(-Time.deltaTime * 16 * rate);
                }

                // A 1 by 1 world box under the item finds animals; only the first collider tagged
                // TagFilter is looked at.
                var foundNodes = Physics2D.OverlapBoxAll(World.instance.gameCamera.ScreenToWorldPoint(transform.position), Vector2.one * 1.0f, 0);

                int count = foundNodes.Length;
                for (int i = 0; i < count; i++)
                {
                    var found = foundNodes[i];
                    if (found != null && found.gameObject.CompareTag(TagFilter))
                    {
                        animal = found.GetComponentInParent<BaseAnimalBehaviour>();
                        // Only a walking animal that can eat is stopped, so an animal that is
                        // already stopped or eating is left alone.
                        if (animal.CanEat() && animal.State == AnimalState.Walking)
                        {
                            animal.SetState(AnimalState.StopForFood);
                        }
                        break;
                    }
                }

                // On release, the same overlap results decide the feed: the first animal that can
                // eat is fed, and the item snaps home hidden.
                if (touch.touch.phase == TouchPhase.Ended)
                {
                    count = foundNodes.Length;
                    for (int i = 0; i < count; i++)
                    {
                        var found = foundNodes[i];
                        if (found != null && found.gameObject.CompareTag(TagFilter))
                        {
                            animal = found.GetComponentInParent<BaseAnimalBehaviour>();
                            if (animal.CanEat())
                            {
                                animal.SetState(AnimalState.Eating);
                                state = ItemState.Hidden;
                                transform.position = initialPos;
                                World.SetBabyCollidersActive(true);
                                return;
                            }
                        }
                    }

                    // No animal took the food, so the item starts sliding home and lets go of the
                    // touch.
                    state = ItemState.Returning;
                    timer = 0;
                    touch = null;
                    World.SetBabyCollidersActive(true);
                }
                break;
            case ItemState.Returning:
                timer += Time.deltaTime;
                // Lerp runs from the current position each frame, so the item closes in faster
                // than linearly and lands exactly on initialPos when timer reaches 1, after about
                // one second.
                transform.position = Vector3.Lerp(transform.position, initialPos, timer);
                if (timer >= 1)
                {
                    timer = 0;
                    state = ItemState.None;
                }
                break;
            case ItemState.Hidden:

                // The animal stored at feeding time keeps the item hidden until it stops eating.
                if(animal.State != AnimalState.Eating)
                {
                    state = ItemState.None;
                }

                break;
        }
    }
}
