/*
 * Tracks a touchable item's state: a touch stores it and sets Dragging; cancelling sends a
 * non-default item to Returning, resetting the timer and clearing the touch.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LB.Basic;
using LB.UI;
using LB.UI.Addons;
using Spine.Unity;
using TMPro;
using LBPE_UI;

public class ItemBehaviour : MonoBehaviour, ITouchable
{
    public ItemState state;
    public Image img;

    [HideInInspector]
    public DorvaraTouch touch;
    [HideInInspector]
    public Vector3 initialPos;
    [HideInInspector]
    public bool dragging;
    [HideInInspector]
    public float timer;
    
    public virtual void Awake()
    {
        // Captured in Awake, before any touch, as the item's starting world position.
        initialPos = transform.position;
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void CancelInteraction()
    {
        // Items still in the default state are left as they are.
        if (state != default(ItemState))
        {
            state = ItemState.Returning;
            timer = 0f;
            touch = null;

        }

    }

    #region Interfaces
    public virtual void OnTouch(DorvaraTouch _touch)
    {
        touch = _touch;
        state = ItemState.Dragging;
    }

    #endregion
}
