/*
 * A Ferris wheel seat that acts as a toy. When an animal is equipped, it is parented to the snap
 * point and pinned there each frame, then removed after timeInToy seconds. Equip and remove both
 * flip HasAnimal and report to the owning ToyFerrisWheel, and collideableCol is off from EndEquip
 * until BeginRemove.
 */
using UnityEngine;

public class FerrisWheelSeatBase : ToyBase
{
    public bool HasAnimal { get; private set; } = false;

    [SerializeField] private Collider2D collideableCol;

    [SerializeField] private ToyFerrisWheel ferrisWheel;

    public override void Update()
    {
        base.Update();

    }

    public override void BeginEquip(GameObject obj)
    {
        base.BeginEquip(obj);
        animalGameObject.transform.SetParent(toySnapPosition);
        animal.SetState(AnimalState.InToy);
        equipedTimer = 0;
    }

    public override void EquipedUpdate()
    {
        equipedTimer += Time.deltaTime;
        animalGameObject.transform.position = toySnapPosition.transform.position;
        animalGameObject.transform.rotation = toySnapPosition.transform.rotation;

        if (equipedTimer >= timeInToy)
        {
            BeginRemove();
            equipedTimer = 0f;
        }
    }

    /// <summary>
    /// Touches on a seat are ignored.
    /// </summary>
    public override void OnTouch(DorvaraTouch _touch)
    {}

    public override void EndEquip()
    {
        collideableCol.enabled = false;
        base.EndEquip();
        HasAnimal = true;
        ferrisWheel.SeatEquipped(this);
    }

    public override void BeginRemove()
    {
        collideableCol.enabled = true;
        base.BeginRemove();
        // Reparenting to the world's game parent detaches the animal from the seat.
        animalGameObject.transform.SetParent(World.instance.gameParent);
        HasAnimal = false;
        ferrisWheel.SeatUnequipped(this);
    }
}
