using UnityEngine;

/// <summary>
/// One seat of a seesaw: a toy an animal jumps into and leaves after timeInToy. ToySeesaw moves
/// the seated animal itself, so the seat only counts the time.
/// </summary>
public class ToySeesawBase : ToyBase
{
    public override void BeginEquip(GameObject obj)
    {
        // The animal jumps onto the seat itself unless a snap point is set.
        if (toySnapPosition == null)
        {
            toySnapPosition = transform;
        }
        base.BeginEquip(obj);
    }

    public override void EquipedUpdate()
    {
        // ToySeesaw resets equipedTimer on a touch, which keeps the riders on for longer.
        equipedTimer += Time.deltaTime;

        if (equipedTimer >= timeInToy)
        {
            BeginRemove();
            equipedTimer = 0;
        }
    }
}
