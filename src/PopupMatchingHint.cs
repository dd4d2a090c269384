/*
 * Shows a matching hint. TryShowHint looks for a recipe whose result animal is missing but whose
 * two parents both have active skins. Failing that, TryShowOptionalHint picks a missing result
 * with exactly one parent present and draws the absent parent as an egg. Recipes are scanned in
 * order and the first fit wins. Optional hints hide after activeTime or once their result appears,
 * and a cooldown blocks every hint and then retries TryShowHint.
 */
using UnityEngine;

/// <summary>
/// One recipe: the parent types and result, with adult and egg sprites for each parent.
/// </summary>
[System.Serializable]
public class HintData
{
	public Sprite animal1Visual;
	public Sprite animal2Visual;
    public Sprite animal1EggVisual;
    public Sprite animal2EggVisual;

    public Sprite resultVisual;

	public UnicornTypes type1;
	public UnicornTypes type2;
	public UnicornTypes result;
}

public class PopupMatchingHint : PopupBase
{
	/// <summary>
	/// Seconds an optional hint stays up before Update hides it.
	/// </summary>
	[HideInInspector]
	float activeTime = 10f;

	public float coolDownTime = 10f;
	public float coolDownTimer = 10f;

	public MatchingHintObject hintObject;

	public HintData[] hintData;
	public HintData[] hintDataIAP;
	public HintData[] selectedHintData;

	float activeTimer;

	public PopupType popupType;
	/// <summary>
	/// Lets Update hide an optional hint once its result exists; Hide clears it.
	/// </summary>
	private HintData currentlyShownHint;

	public override void Start()
	{
		selectedHintData = hintData;
        base.Start();

		// Setting Hint after base.Start means a BeginHide start still lets TryShowHint run,
		// because BeginHide is neither Active nor BeginShow.
		popupType = PopupType.Hint;
		TryShowHint();
        World.instance.machine.SetMachineIdleAnim();
    }

	/// <summary>
	/// Blocks every hint search until the cooldown elapses; it does not shrink or hide the popup.
	/// </summary>
	public void BeginCoolDown()
	{
		coolDownTimer = 0f;
		state = PopupState.CoolDown;
	}

    /// <summary>
    /// Looks only at the first recipe whose result is missing, because of the break below. It
    /// returns true when exactly one of that recipe's parents exists, and false during cooldown.
    /// </summary>
    public bool CanShowOptionalHint()
    {
        if (state == PopupState.CoolDown)
        {
            return false;
        }

        bool result = false;
        foreach (HintData data in selectedHintData)
        {
            if (!World.instance.AnimalExists(data.result.ToString()))
            {
                bool animal1Exist = World.instance.AnimalExists(data.type1.ToString());
                bool animal2Exist = World.instance.AnimalExists(data.type2.ToString());

                if (animal1Exist && animal2Exist == false)
                {
                    result = true;
                }
                if (animal1Exist == false && animal2Exist == true)
                {
                    result = true;
                }
                break;
            }
        }

        return result;
    }
    public void TryShowOptionalHint()
    {
        if (state == PopupState.CoolDown)
        {
            return;
        }

        // A repeat request while an optional hint is up restarts its timer instead of switching
        // hints.
        if (state == PopupState.Active && popupType == PopupType.OptionalHint)
        {
            activeTimer = 0f;
            return;
        }

        // A full hint that is shown or appearing takes priority and is left alone.
        if ((state == PopupState.Active || state == PopupState.BeginShow) && popupType == PopupType.Hint)
        {
            return;
        }

        foreach (HintData data in selectedHintData)
        {
            if (!World.instance.AnimalExists(data.result.ToString()))
            {
                bool animal1Exist = World.instance.AnimalExists(data.type1.ToString());
                bool animal2Exist = World.instance.AnimalExists(data.type2.ToString());

                if (animal1Exist && animal2Exist == false)
                {
                    SetHintOptionalObjectVisuals(data, animal1Exist, animal2Exist);
                    currentlyShownHint = data;
                    return;
                }
                else if (animal1Exist == false && animal2Exist == true)
                {
                    SetHintOptionalObjectVisuals(data, animal1Exist, animal2Exist);
                    currentlyShownHint = data;
                    return;
                }
            }
        }
		Hide();
    }
    /// <summary>
    /// Starts from the adult sprites and swaps in the egg sprite for each absent parent, so with
    /// type1 present and type2 missing it shows adult 1, egg 2 and the result.
    /// </summary>
    public void SetHintOptionalObjectVisuals(HintData _data, bool _animal1Exist, bool _animal2Exist)
    {
        popupType = PopupType.OptionalHint;
        hintObject.animal1.sprite = _data.animal1Visual;
        hintObject.animal2.sprite = _data.animal2Visual;
        hintObject.result.sprite = _data.resultVisual;

        if (!_animal1Exist)
        {
            hintObject.animal1.sprite = _data.animal1EggVisual;
        }
        if (!_animal2Exist)
        {
            hintObject.animal2.sprite = _data.animal2EggVisual;
        }

        Show();
    }

    /// <summary>
    /// True when some recipe with a missing result has both parents with active skins.
    /// </summary>
    public bool CanMatch()
    {
        bool result = false;
        foreach (HintData data in selectedHintData)
        {
            if (!World.instance.AnimalExists(data.result.ToString()))
            {
                bool animal1Adult = World.instance.IsSkinActive(data.type1.ToString());
                bool animal2Adult = World.instance.IsSkinActive(data.type2.ToString());

                if (animal1Adult && animal2Adult)
                {
                    result = true;
                    break;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Same scan, but one parent with an active skin is enough.
    /// </summary>
    public bool CanMatchOptional()
    {
        bool result = false;
        foreach (HintData data in selectedHintData)
        {
            if (!World.instance.AnimalExists(data.result.ToString()))
            {
                bool animal1Adult = World.instance.IsSkinActive(data.type1.ToString());
                bool animal2Adult = World.instance.IsSkinActive(data.type2.ToString());

                if (animal1Adult || animal2Adult)
                {
                    result = true;
                    break;
                }
            }
        }
        return result;
    }
    public void TryShowHint()
	{
		if (state == PopupState.CoolDown)
		{
			return;
		}

		// A visible optional hint may be replaced once a full hint becomes possible; any other
		// visible hint blocks this call.
		bool replaceOptionalHint = CanMatch() && state == PopupState.Active && popupType == PopupType.OptionalHint;

		if (!replaceOptionalHint && (state == PopupState.Active || state == PopupState.BeginShow))
		{
			return;
		}

        foreach (HintData data in selectedHintData)
		{
			if(!World.instance.AnimalExists(data.result.ToString()))
			{
				bool animal1Adult = World.instance.IsSkinActive(data.type1.ToString());
				bool animal2Adult = World.instance.IsSkinActive(data.type2.ToString());

				if(animal1Adult && animal2Adult)
				{
                        SetHintObjectVisuals(data);
                        currentlyShownHint = data;
                        return;
					}
			}
		}

        // With no full hint possible, this falls back to an optional one, which hides the popup
        // when none fits either.
        TryShowOptionalHint();
    }

	public void SetHintObjectVisuals(HintData _data)
	{
        popupType = PopupType.Hint;
        hintObject.animal1.sprite = _data.animal1Visual;
		hintObject.animal2.sprite = _data.animal2Visual;
		hintObject.result.sprite = _data.resultVisual;

        Show();
	}

	public override void Hide()
	{
		activeTimer = 0f;
		base.Hide();
		currentlyShownHint = null;
	}

	public override void Update()
	{
		switch (state)
		{
			case PopupState.BeginShow:
			{
				scale = Mathf.SmoothDamp(scale, 1f, ref velocity, smoothTime);

				transform.localScale = Vector3.one * scale;

				// Snaps to exactly 1 at 0.99 instead of waiting for the damped value to reach 1.
				if (scale >= 0.99f)
				{
					transform.localScale = Vector3.one;
					state = PopupState.Active;
				}

				break;
			}

			case PopupState.Active:
			{
                if (popupType == PopupType.OptionalHint)
                {
					activeTimer += Time.deltaTime;

					// Hides once activeTime has passed or the shown recipe's result animal exists.
					if (activeTimer >= activeTime || (currentlyShownHint != null && World.instance.AnimalExists(currentlyShownHint.result.ToString())))
					{
						Hide();
						return;
					}
				}

				break;
			}

			case PopupState.BeginHide:
			{
				// Unlike the base class, hiding shrinks the popup toward 0 over several frames and
				// leaves the object active.
				scale = Mathf.SmoothDamp(scale, 0f, ref velocity, smoothTime);

				transform.localScale = Vector3.one * scale;

				if (scale <= 0.01f)
				{
					state = PopupState.Inactive;
				}

				break;
			}

			case PopupState.CoolDown:
			{
				coolDownTimer += Time.deltaTime;

				if (coolDownTimer >= coolDownTime)
				{
					// Inactive is set first because TryShowHint returns at once while still in
					// CoolDown.
					state = PopupState.Inactive;
					TryShowHint();
				}

				break;
			}
		}
	}
}
