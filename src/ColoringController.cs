/*
 * Drives the colouring scene. Start builds the palette swatches and wires each picture button with
 * its lock state. Choosing an unlocked picture, or finishing its reward video, opens it and points
 * the ColoringSave camera at that picture's canvas. While the left button is held in brush or
 * eraser mode, Update calls DrawUpdate, which spawns short-lived circle and rectangle sprites
 * along the pointer path. A click on a ColoringPart aims drawCamera at that part's render texture,
 * and bucket mode fills it. Back, Done and BackSelection set goBack, after which Update fades to
 * black and loads the Game scene; Done and BackSelection also ask ColoringSave to write the
 * picture first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CalneNor;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ColoringController : MonoBehaviour {
	/// <summary>
	/// Set in Awake and read by ColoringPalette and ColoringSave, so one controller per scene is
	/// expected.
	/// </summary>
	public static ColoringController instance;
	public Camera gameCamera;
	public Camera drawCamera;
	public Camera saveCamera;
	public GameObject prefabDrawRect;
	public GameObject prefabDrawCircle;
	public float drawSize;
	private Vector2 lastDrawPos;
	private bool wasDrawing;

	public GameObject uiGame;
	public GameObject uiSelection;
	public Button[] pictureButtons;
	public bool[] pictureLocks;
	public Color drawColor;
	public Color[] colorsList;
	private float drawTextureSize = 128;
	public float[] pictureCamSizes;
	public Transform drawCanvas;
	public int[] pictureGifts;
	public ColoringSave save;
	public Transform colors;
	public GameObject prefabColor;
	public GameObject goBrush;
	public GameObject goBucket;
	public GameObject goEraser;
	public Button btnBrush;
	public Button btnBucket;
	public Button btnEraser;
	public GameObject brushMark;
	public GameObject bucketMark;
    public GameObject eraserMark;
    public bool isBucket = false;
	public bool isEraser = false;
    public Transform paletteMark;
	public bool goBack;
	public Image imgFade;
	/// <summary>
	/// 1 is fully opaque black; Update lowers it to fade in and FadeOut raises it to fade out.
	/// </summary>
	private float fade = 1;

	public GameObject[] pictures;
	public GameObject[] pictureCanvases;
	public int pictureIndex;

	public GameObject btnSave;

	public int adPictureIndex;
	private bool watchingAd;

	private bool showingAd;

	private bool skipSound = true; //so as not to play the button sound on load
    string getFreeKey = "GetFreePicture_";
    AudioSource coloringSounds;
    Sounds currentSound;

    void Awake() {
		instance = this;
		showingAd = false;

        isGamePlay = false;

        // Starts opaque so the scene fades in from black.
        imgFade.color = Color.black;
    }

    public void ChangeSoundtrack()
    {
        MusicController.instance?.PlayDrawingSoundtrack();
    }

	public void BackSelection() {
		SoundController.instance.PlaySound(Sounds.ButtonClick);
		// Setting shouldRender makes ColoringSave write the current picture on its next render,
		// before the fade-out finishes.
		save.shouldRender = true;
		World.newPainting = pictureIndex;
		goBack = true;
	}

    private void PictureUnlock(int index)
    {
        pictureLocks[index] = false;
        // Child 2 of a picture button is its lock image; only the in-memory flag changes here, and
        // no PictureLocks key is written.
        pictureButtons[index].transform.GetChild(2).gameObject.SetActive(false);
    }

	void Start() {
        BannerLogic.ShowBanner(Common.AdsPosition.Top);
        ChangeSoundtrack();
        // Brush runs while skipSound is still true, so the default tool is selected without a
        // click sound.
        Brush();
        skipSound = false;

        for (int i = 0; i < colorsList.Length; i++) {
			ColoringPalette p = Instantiate(prefabColor, colors).GetComponent<ColoringPalette>();
			p.color = colorsList[i];
			p.index = i;
		}

        //saved data of each pic lock
        for (int i = 0; i < pictureButtons.Length; i++)
        {
            // A for loop shares one variable across iterations, so this copy gives each listener
            // its own index.
            int index = i;
            pictureButtons[i].onClick.AddListener(() =>
            {
                SoundController.instance.PlaySound(Sounds.ButtonClick);
                if (pictureLocks[index])
                {
                    if (Common.CHANNEL_TEST)
                    {
                        WJUtils.SetGetFreeUnlocked(getFreeKey + index, true);
                        PictureUnlock(index);
                        OpenPicture(index);
                    }
                    else
                    {
                        if (Common.IsGetFreeRewardVideoReady())
                        {
                            adPictureIndex = index;
                            // The unlock finishes later, when Update sees CalneNor report this
                            // key.
                            WJUtils.PlayGetFreeRewardVideo(getFreeKey + adPictureIndex, true);
                            watchingAd = true;
                        }
                        else
                        {
                            GlobalMessage.Show(null);
                        }
                    }
                } else
                {
                    OpenPicture(index);
                }
            });

            //the first two pictures are always free
            if (i >= 2)
            {
                // A missing key defaults to 1 (locked); pictures 0 and 1 keep whatever
                // pictureLocks holds from the inspector.
                pictureLocks[i] = SavedData.GetInt("PictureLocks" + i, 1) == 1;

                if (Common.IsAdsRemoved() || WJUtils.IsGetFreeUnlocked(getFreeKey + i))
                {
                    PictureUnlock(i);
                }
                //hide lock img, in case unlocked by IAP or GetFree
                if (!pictureLocks[i])
                {
                    pictureButtons[i].transform.GetChild(2).gameObject.SetActive(false);
                }
            }
        }
	}

    void OpenPicture(int index)
    {
        WJUtils.HideAds();

		pictureIndex = index;
		uiGame.SetActive(true);
		uiSelection.SetActive(false);
		pictures[pictureIndex].SetActive(true);

        //sets current collider area for drawing
        drawAreaCollider = pictures[pictureIndex].GetComponent<PictureDrawArea>().drawAreaCollider;

        save.drawCanvas = pictureCanvases[pictureIndex].transform;
		Vector2Int size = save.drawCanvas.GetComponent<ColoringPart>().size;
		// drawCanvas must be assigned first, because CameraSetup places the save camera at its
		// position.
		save.CameraSetup(size.x, size.y);

		btnSave.SetActive(false);
		gameCamera.orthographicSize = pictureCamSizes[index];

        // isGamePlay gates DrawUpdate, so no strokes are made while the selection screen is up.
        isGamePlay = true;
    }

	public void Done() {
		save.shouldRender = true;
		World.newPainting = pictureIndex;
		// Same as BackSelection, but it goes through Back, which plays the click and sets goBack.
		Back();
	}

	public void Bucket() {
		SoundController.instance.PlaySound(Sounds.ButtonClick);
		isBucket = true;
		isEraser = false;
		goBrush.SetActive(false);
		goBucket.SetActive(true);
		goEraser.SetActive(false);
		btnBucket.interactable = false;
		btnBrush.interactable = true;
		btnEraser.interactable = true;
	}
	public void Brush() {
		if (!skipSound)
		{
			SoundController.instance.PlaySound(Sounds.ButtonClick);
		}

		isBucket = false;
		isEraser = false;
		goBrush.SetActive(true);
		goBucket.SetActive(false);
		goEraser.SetActive(false);
		btnBucket.interactable = true;
		btnBrush.interactable = false;
		btnEraser.interactable = true;
        currentSound = Sounds.DrawLoop;
	}

	public void Eraser() {
		SoundController.instance.PlaySound(Sounds.ButtonClick);
		btnBucket.interactable = true;
		btnBrush.interactable = true;
		btnEraser.interactable = false;
		isEraser = true;
		isBucket = false;
		goBrush.SetActive(false);
		goBucket.SetActive(false);
		goEraser.SetActive(true);
        currentSound = Sounds.EraseLoop;
	}

	public void Back() {
		SoundController.instance.PlaySound(Sounds.ButtonClick);
		goBack = true;
	}
	public void Clear() {
		SoundController.instance.PlaySound(Sounds.ButtonClick);
		// Child 2 of the picture holds its ColoringPart objects; each part's render texture is
		// cleared to white, and drawCamera is left aimed at the last part.
		Transform par = pictures[pictureIndex].transform;
		par = par.GetChild(2);
		for (int i = 0, count = par.childCount; i < count; i++) {
			SetupCamera(par.GetChild(i).GetComponent<ColoringPart>());
			RenderTexture.active = drawCamera.targetTexture;
			GL.Clear(true, true, Color.white);
			RenderTexture.active = null;
		}
	}

	public void SetupCamera(ColoringPart cp) {
		drawCamera.transform.localPosition = cp.transform.position + Vector3.back * 10;
		drawCamera.targetTexture = cp.rt;
		// Example: a 512 px tall texture gives a size of 2.56, so the camera spans 5.12 units,
		// which matches the mesh scale of height/100 that ColoringPart applies.
		drawCamera.orthographicSize = cp.texture.height / 100f / 2f;
	}


    private void PlayColoringSound()
    {
        // Starts the loop only when none is playing, so repeated calls during a stroke keep a
        // single source.
        if(coloringSounds == null)
        {
            coloringSounds = SoundController.instance.PlayLoopSound(currentSound);
        }
    }

    private void StopColoringSound()
    {
        if(coloringSounds != null)
        {
            coloringSounds.Stop();
            SoundController.instance.StopLoopSound(currentSound);
            coloringSounds = null;
        }
    }

    private void UpdateColoringSound(Vector2 _pos)
    {
        if (raycast(_pos, out Collider2D c, drawAreaCollider))
        {
            PlayColoringSound();
        }
        else
        {
            StopColoringSound();
        }
    }

    /// <summary>
    /// Returns true only when the given collider is among those under the point; with a null
    /// collider to find it returns false.
    /// </summary>
    public bool raycast(Vector2 pos, out Collider2D coll, Collider2D _colliderToFind)
    {
        coll = null;

        Collider2D[] colliders = Physics2D.OverlapPointAll(pos);
        foreach (var c in colliders)
        {
            if (c == _colliderToFind)
            {
                coll = c;
                break;
            }
        }

        return coll != null;
    }


    public Collider2D drawAreaCollider;

    bool isGamePlay;

	void DrawUpdate() {
        if(!isGamePlay){
            return;
        }

        Vector2 _pos = gameCamera.ScreenToWorldPoint(Input.mousePosition);
		// This works out to world distance times 100, the pixel distance at 100 px per unit.
		// Example: a move of 0.02 units gives 2 and draws; 0.005 gives 0.5, which stops the sound
		// and draws nothing.
		float _distance = 1.0f / drawTextureSize * Vector2.Distance(_pos, lastDrawPos) * 100.0f * drawTextureSize;
		Color color = drawColor;
		if (isEraser) {
			color = Color.white;
		}

        if (_distance > 1)
        {
			if (!wasDrawing) {
				// On the first frame of a stroke the previous point is reset, so no rectangle
				// joins the new stroke to the end of the old one.
				lastDrawPos = _pos;
			}

            UpdateColoringSound(_pos);

			float _drawSize = 1f / drawTextureSize * drawSize;
            if (coloringSounds != null)
            {
                // Pitch rises with pointer speed: a 50 px move this frame gives a pitch of 1.5.
                coloringSounds.pitch = 1 + _distance / 100;
            }

			GameObject go = Instantiate(prefabDrawCircle, _pos, Quaternion.identity);
			go.transform.localScale = Vector3.one * _drawSize;
			go.GetComponent<SpriteRenderer>().color = color;
			Destroy(go, 0.1f);
            if (wasDrawing) {
				// The rectangle starts at the previous point, is stretched by the distance over
				// 128 and is turned to face the new point, bridging the gap between circle stamps.
				float rect_distance = 1.0f / drawTextureSize * Vector2.Distance(_pos, lastDrawPos) * 100.0f;
				GameObject rectStamp = Instantiate(prefabDrawRect, lastDrawPos, Quaternion.identity);
				rectStamp.transform.localScale = new Vector3(rect_distance, _drawSize, 1);
				rectStamp.transform.right = (_pos - lastDrawPos).normalized;
				rectStamp.GetComponent<SpriteRenderer>().color = color;
				Destroy(rectStamp, 0.1f);
			}
			lastDrawPos = _pos;
			wasDrawing = true;
		}
        else
        {
            StopColoringSound();
        }
	}

	private bool FadeOut()
	{
        if (GlobalMessage.IsActive())
        {
            GlobalMessage.Hide();
        }
        fade += Time.deltaTime * 1.5f;
        imgFade.color = new Color(0, 0, 0, fade);
        // Alpha rises by 1.5 per second, so a fade from 0 takes about 0.67 s.
        if (fade >= 1)
        {
			return true;
        }

		return false;
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyUp(KeyCode.F2))
        {
			WJUtils.CallAction_Void(16, "");
		}

        //check whether to unlock the pic or not
        if (watchingAd)
        {
            // Polls CalneNor each frame while a reward video is pending: a matching key unlocks
            // and opens the picture, the failure key abandons the wait, and either way the key is
            // reset to "" so it is used once.
            if (CalneNor.CalneNor.instance.currentGetFreeKey == getFreeKey + adPictureIndex)
            {
                PictureUnlock(adPictureIndex);
                OpenPicture(adPictureIndex);
                watchingAd = false;
                CalneNor.CalneNor.instance.currentGetFreeKey = "";
            }
            else if (CalneNor.CalneNor.instance.currentGetFreeKey == CalneNor.CalneNor.instance.getFreeFailed)
            {
                watchingAd = false;
                CalneNor.CalneNor.instance.currentGetFreeKey = "";
            }
        }

        if (goBack)
        {
            if (FadeOut()) { 
				Common.ShowChartBoostOutGame();
				SceneManager.LoadScene((int)Scenes.Game);
			}
			// Returns early during the fade-out, so no drawing or clicks are handled while
			// leaving.
			return;
		} else
        {
			if (fade > 0)
            {
				fade -= Time.deltaTime * 2;
			}
		}
		imgFade.color = new Color(0, 0, 0, fade);

		if (Input.GetMouseButtonDown(0)) {
			Vector3 pointPlane = gameCamera.ScreenToWorldPoint(Input.mousePosition);
			pointPlane.z = gameCamera.transform.position.z;
			RaycastHit2D hit = Physics2D.GetRayIntersection(new Ray(pointPlane, new Vector3(0, 0, 1)));
			hit = Physics2D.Raycast(pointPlane, Vector2.zero, 20f);

			if (hit.collider != null) {
				ColoringPart part = hit.collider.gameObject.GetComponent<ColoringPart>();
				if (part != null) {
					SetupCamera(part);

					// The bucket fills the whole clicked part with drawColor, not a region within
					// it.
					if (isBucket) {
						RenderTexture.active = drawCamera.targetTexture;
						GL.Clear(true, true, drawColor);
						RenderTexture.active = null;
						SoundController.instance.PlaySound(Sounds.PaintBucket);
					}
				}
			}
		}

		// Bucket mode never draws strokes; releasing the button clears wasDrawing so the next
		// stroke starts fresh.
		if (Input.GetMouseButton(0) && !isBucket) {
            DrawUpdate();
        }
        else {
			wasDrawing = false;

			StopColoringSound();
        }
    }
}
