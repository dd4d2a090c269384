/*
 * Shows one matching scheme as three Spine graphics, two parents and a result. Each graphic gets
 * the skin named by its enum value and is drawn at half alpha unless World reports that skin
 * active.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class DisplayMatchingSchemeListItem : DisplayBase
{
	public SkeletonGraphic spineObject1;
	public SkeletonGraphic spineObject2;
	public SkeletonGraphic spineResult;

	public UnicornTypes type1;
	public UnicornTypes type2;
	public UnicornTypes result;

	public void Init()
	{
		// Initialize only when no skeleton has been built yet, because SetSkin below needs one to
		// exist.
		if (spineObject1.Skeleton == null) spineObject1.Initialize(false);
		if (spineObject2.Skeleton == null) spineObject2.Initialize(false);
		if (spineResult.Skeleton == null) spineResult.Initialize(false);

		spineObject1.Skeleton.SetSkin(type1.ToString());
		// Resetting slots to the setup pose makes the new skin's attachments show at once.
		spineObject1.Skeleton.SetSlotsToSetupPose();
		spineObject1.color = World.instance.IsSkinActive(type1.ToString()) ? Color.white : new Color(1f, 1f, 1f, 0.5f);

		spineObject2.Skeleton.SetSkin(type2.ToString());
		spineObject2.Skeleton.SetSlotsToSetupPose();
		spineObject2.color = World.instance.IsSkinActive(type2.ToString()) ? Color.white : new Color(1f, 1f, 1f, 0.5f);

		spineResult.Skeleton.SetSkin(result.ToString());
		spineResult.Skeleton.SetSlotsToSetupPose();
		spineResult.color = World.instance.IsSkinActive(result.ToString()) ? Color.white : new Color(1f, 1f, 1f, 0.5f);
	}
}
