/*
 * A milk bottle the player drags onto a hungry baby animal. It stays invisible until Show enables
 * its image. The first Show also plays a one-time tutorial attention animation, star effect and
 * sound, remembered under a saved key, and ShowWithDelay puts off that first appearance by delay
 * seconds. While dragged, it follows the finger and scrolls the camera near the edges. It feeds a
 * hungry baby found under it either on release or after being held over a baby for half a second,
 * and after any drop it slides back to its home point.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemMilkBottle : ItemBehaviour
{
    private BaseBabyBehaviour animalBaby;
    public string TagFilter = "";
    public AnimationClip attentionAnim;
    public Animator animator;
    public float delay = 4;
    public float delayTimer = 0;
    ShowState showState;
    public Image image;

    Vector3 touchOffset;
    float holdTimer = 0.0f;

    Vector2 adSize;
    CanvasScaler cs;
    float adHeightRatio;
    float adCanvasHeight;

    public override void Awake()
    {
        base.Awake();

        // Kept off until PlayAttentionAnim turns it on.
        animator.enabled = false;
    }

    public override void Start()
    {
        base.Start();

        image.enabled = false;
        animator.enabled = false;
        showState = ShowState.Hide;

        // Starts the bottle at initialPos as it stands after base Start.
        transform.position = initialPos;

        adSize = Common.GetAdsRealSize();
        cs = gameObject.GetComponentInParent<CanvasScaler>();
        adHeightRatio = adSize.y / Screen.height;
        adCanvasHeight = adHeightRatio * cs.referenceResolution.y;
    }

    public override void OnTouch(DorvaraTouch _touch)
    {
        // A hidden bottle ignores touches.
        if (image.enabled == true)
        {
            // A grab on the way back keeps the home point.
            if (state != ItemState.Returning)
            {
                initialPos = transform.position;
            }
            // Stops any attention animation before the drag begins.
            animator.StopPlayback();
            animator.enabled = false;
            touchOffset = transform.position - _touch.screenPos;
            SoundController.instance.PlaySound(Sounds.Pop);
            base.OnTouch(_touch);
        }
    }

    public void PlayAttentionAnim()
    {
        animator.enabled = true;
        animator.Play(attentionAnim.name);
    }

    public void PlayAttentionEffect()
    {
        // The star burst is placed at the bottle's world point, 5 units forward, and parented to
        // the game camera so it moves with the view.
        GameObject effect = Instantiate(World.instance.prefabStarExplode, World.instance.gameCamera.ScreenToWorldPoint(transform.position) + Vector3.forward * 5, Quaternion.identity, World.instance.gameCamera.transform);
    }

    public void Hide()
    {
        showState = ShowState.Hide;
        image.enabled = false;
    }

    public void Show()
    {
        showState = ShowState.Show;
        image.enabled = true;
        gameObject.SetActive(true);
        ShowTutorial();
    }

    private void ShowTutorial()
    {
        // Runs once per save, because the key is set to 1 after the first tutorial.
        if(CalneNor.SavedData.GetInt("Tutorial_show_milk_bottle") == 1)
        {
            return;
        }

        PlayAttentionAnim();
        PlayAttentionEffect();
        SoundController.instance.PlaySound(Sounds.BoxOpen);
        CalneNor.SavedData.SetInt("Tutorial_show_milk_bottle", 1);
    }

    public void ShowWithDelay()
    {
        // Before the tutorial has been seen, the first appearance waits; Update calls Show once
        // delayTimer reaches delay, which is 4 seconds by default.
        if(CalneNor.SavedData.GetInt("Tutorial_show_milk_bottle") == 0)
        {
            showState = ShowState.Delay;
            return;
        }

        Show();
    }

    public override void Update()
    {
        switch (showState)
        {
            case ShowState.Delay:

                delayTimer += Time.deltaTime;

                if (delayTimer >= delay)
                {
                    // Show sets showState to Show, so this branch ends after one call.
                    Show();
                }
                break;
        }

        switch (state)
        {
            case ItemState.Dragging:

                transform.position = touch.screenPos + touchOffset;

                if (touch.touch.position.x > Screen.width - 128)
                {
                    float rate = (touch.touch.position.x - (Screen.width - 128)) / 128;
                    World.instance.camMovement.MovePosition(Time.deltaTime * 16 * rate);
                }
                else if (touch.touch.position.x < 128)
                {
                    float rate = (128 - touch.touch.position.x) / 128;
                    World.instance.camMovement.MovePosition(-Time.deltaTime * 16 * rate);
                }

                var foundNodes = Physics2D.OverlapBoxAll(World.instance.gameCamera.ScreenToWorldPoint(transform.position), Vector2.one * 1.0f, 0);

                // Cleared each frame, so a baby found on an earlier frame is never fed.
                animalBaby = null;
                int count = foundNodes.Length;
                for (int i = 0; i < count; i++)
                {
                    var found = foundNodes[i];
                    if (found != null)
                    {
                        if (found.gameObject.CompareTag(TagFilter))
                        {
                            animalBaby = found.GetComponent<BaseBabyBehaviour>();
                            if (animalBaby == null)
                            {
                                animalBaby = found.GetComponentInParent<BaseBabyBehaviour>();
                            }
                            break;
                        }
                        else if (found.gameObject.CompareTag("MindBubble"))
                        {
                            // A baby's mind bubble counts as the baby itself, through the bubble's
                            // animalBaby reference.
                            animalBaby = found.GetComponent<MindBubble>().animalBaby;
                            break;
                        }
                    }
                }

                if(animalBaby == null)
                {
                    // Moving off every baby restarts the hold count.
                    holdTimer = 0f;
                }

                // Half a second over a baby drops the bottle without the finger being lifted.
                if (touch.touch.phase == TouchPhase.Ended || holdTimer >= 0.5f)
                {
                    // Only a Hungry baby is fed; any other drop just sends the bottle home.
                    if (animalBaby != null && animalBaby.status == AnimalBabyStatus.Hungry)
                    {
                        animalBaby.ChangeStatus(AnimalBabyStatus.Eat);
                        // Snapping home here means the Returning slide that follows starts at the
                        // home point already.
                        transform.position = initialPos;
                    }

                    state = ItemState.Returning;
                    timer = 0;
                    touch = null;
                }
                else if (animalBaby != null)
                {
                    holdTimer += Time.deltaTime;
                }

                break;
            case ItemState.Returning:
                timer += Time.deltaTime;
                transform.position = Vector3.Lerp(transform.position, initialPos, timer);
                if (timer > 1)
                {
                    timer = 0;
                    state = ItemState.None;
                }
                break;
        }
    }
}
