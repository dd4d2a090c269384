/*
 * Routes each new finger on screen to a handler and keeps the touches it handed out up to date. A
 * touch in the Began phase goes first to the UI under it, then to a 2D collider, and otherwise to
 * camera dragging. Handlers get a DorvaraTouch and read it in their own updates. Each frame, every
 * stored DorvaraTouch is refreshed from Input.touches by finger id and marked inactive once its
 * phase is Ended. It is dropped from the list on the next frame and keeps its Ended phase for its
 * holders to see.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputManager : MonoBehaviour
{
    public static InputManager instance;

    public GameObject canvas;
    public GameType gameType;
    private GraphicRaycaster uiRaycaster;
    private EventSystem uiEventSystem;
    public CameraMovement camMov;
    public Camera gameCamera;
    private List<DorvaraTouch> touches;

    private void Start()
    {
        instance = this;

        touches = new List<DorvaraTouch>();

        uiRaycaster = canvas.GetComponent<GraphicRaycaster>();
        uiEventSystem = canvas.GetComponent<EventSystem>();

        // Replaces whatever camMov the inspector held with the main camera's component; a null
        // result turns off camera dragging below.
        camMov =(CameraMovement)Camera.main.GetComponent(typeof(CameraMovement));
    }

    private void Update()
    {
        ManageTouches();
    }

    void ManageTouches()
    {
        switch(gameType)
        {
            //Main
            case GameType.MainMap:
            // While a popup, the games list or the shop is open on the main map, the whole method
            // stops, so neither new touches nor stored ones are updated that frame.
            if (World.instance.popupActive || World.instance.uiGamesList.activeInHierarchy || World.instance.uiShop.activeInHierarchy)
            {
                return;
            }
            break;
        }

        if (Input.touchCount > 0)
        {
            foreach (Touch _t in Input.touches)
            {
                PointerEventData ped = new PointerEventData(uiEventSystem);
                ped.position = _t.position;

                List<RaycastResult> result = new List<RaycastResult>();

                // Only a new touch is routed; later phases reach handlers through the stored
                // DorvaraTouch.
                if (_t.phase == TouchPhase.Began)
                {
                    if(gameType == GameType.HatDecoration)
                    {
                        // In hat decoration, every new touch also asks the postcard controller to
                        // try its scroll before any routing.
                        PostcardController.instance.TryActivateScroll();
                    }

                    uiRaycaster.Raycast(ped, result);

                    // Only the topmost UI hit gets a chance; if it has no ITouchable, the touch is
                    // dropped and not passed on to world objects.
                    if (result.Count > 0)
                    {
                        DorvaraTouch _touch = new DorvaraTouch(_t, gameCamera);

                        if (MatchObject(result[0].gameObject, _touch))
                        {
                            touches.Add(_touch);
                        }
                    }
                    else if (raycast(_t.position, out Collider2D _hit))
                    {
                        DorvaraTouch _touch = new DorvaraTouch(_t, gameCamera);

                        // A Collideable surface both starts camera dragging and hands the touch to
                        // the first touchable under it; the touch is kept even if nothing took it.
                        if (_hit.GetComponent<Collideable>() != null)
                        {
                            if(camMov != null)
                            {
                                camMov.BeginDragging(_touch);
                            }
                            ITouchable _touchable = RaycastAll(_t.position);
                            if (_touchable != null)
                            {
                                _touchable.OnTouch(_touch);
                            }

                            touches.Add(_touch);

                        }
                        else if (MatchObject(_hit.gameObject, _touch))
                        {
                            touches.Add(_touch);
                        }
                    }
                    else if (camMov != null)
                    {
                        // Touching empty space only drags the camera.
                        DorvaraTouch _touch = new DorvaraTouch(_t, gameCamera);

                        camMov.BeginDragging(_touch);

                        touches.Add(_touch);
                    }
                }
            }
        }

        for (int i = 0; i < touches.Count; i++)
        {
            DorvaraTouch _touch = touches[i];

            // Touch is a struct, so the stored copy must be replaced with this frame's value for
            // its phase and position to change.
            Touch oldTouch = _touch.touch;

            foreach (Touch _t in Input.touches)
            {
                if (oldTouch.fingerId == _t.fingerId)
                {
                    _touch.touch = _t;
                    _touch.UpdatePosition();
                }
            }

            // A touch marked inactive on an earlier frame is removed now; stepping i back keeps
            // the next entry from being skipped.
            if (_touch.active == false)
            {
                touches.RemoveAt(i);
                i--;
            }
            else
            {
                // A touch the system cancels ends for its holders as a lifted one does.
                if (_touch.touch.phase == TouchPhase.Canceled)
                {
                    _touch.touch.phase = TouchPhase.Ended;
                }
                if (_touch.touch.phase == TouchPhase.Ended)
                {
                    _touch.active = false;
                }
            }
        }
    }

    /// <summary>
    /// Hands the touch to an ITouchable on the object or, failing that, on a parent, and returns
    /// whether one took it; that result decides whether the touch is stored.
    /// </summary>
    bool MatchObject(GameObject _gameObject, DorvaraTouch _touch)
    {
        ITouchable _touchable = _gameObject.GetComponent<ITouchable>();

        if (_touchable != null)
        {
            _touchable.OnTouch(_touch);

            return true;
        }
        else
        {

            _touchable = _gameObject.GetComponentInParent<ITouchable>();

            if (_touchable != null)
            {
                _touchable.OnTouch(_touch);

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Looks only at the first collider at the point: it returns that collider's own ITouchable or
    /// else its parent's, which may be null, and never checks later colliders.
    /// </summary>
    public ITouchable RaycastAll(Vector3 _pos)
    {
        var worldPoint = gameCamera.ScreenToWorldPoint(_pos);
        Collider2D[] cols = Physics2D.OverlapPointAll(worldPoint);

        foreach (var hit in cols)
        {
            var touchable = hit.gameObject.GetComponent<ITouchable>();
            if (touchable != null)
            {
                return touchable;
            }

            touchable = hit.gameObject.GetComponentInParent<ITouchable>();
            return touchable;
        }

        return null;
    }


    /// <summary>
    /// Reports the single collider that Physics2D.OverlapPoint picks at the touch's world point.
    /// </summary>
    public bool raycast(Vector3 _pos, out Collider2D _hit)
    {
        Vector3 _worldPos = gameCamera.ScreenToWorldPoint(_pos);

        _hit = Physics2D.OverlapPoint(_worldPos);
        if (_hit != null)
        {
            return true;
        }

        return false;
    }

}
