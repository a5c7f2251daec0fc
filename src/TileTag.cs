using UnityEngine;

/// <summary>
/// Sits on every tile and on every object that stands on a tile; Character.Move reads its flags.
/// </summary>
public class TileTag : MonoBehaviour
{
    [SerializeField] TileColor tileColor;

    public bool requiresTwo, isButton, isIce, endTile, isImmovable, movable, isSpawn;

    public TileColor TileColor
    {
        get { return tileColor; }
    }

    private void OnEnable()
    {
        if (isSpawn)
            GameManager.SetSpawn(this);
    }

    private void OnDisable()
    {
        GameManager.spawn.Remove(this);
    }

    /// <summary>
    /// Ends GameManager.Respawn's drop: the character can move again.
    /// </summary>
    public void SpawnedPlayer(Character character)
    {
        character.isMoving = false;
        character.CanMove = true;
    }

    /// <summary>
    /// A toggle button flips its effect at each press; a plain one only switches it on, since
    /// MoveTile.Update releases it when nothing stands on it.
    /// </summary>
    public void DoButton()
    {
        var effect = GetComponent<ButtonEffect>();
        if (effect.IsToggle || !effect.IsActive)
            effect.DoButtonEffect();
    }

    public void Move(Vector3 dir)
    {
        GetComponent<PushBox>().MoveBox(dir);
    }

    public void ResetMovable()
    {
        if (TryGetComponent<PushBox>(out PushBox pushBox))
            pushBox.ResetDropped();
    }
}
