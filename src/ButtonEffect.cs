using UnityEngine;

/// <summary>
/// What a button tile does when pressed; TileTag.DoButton calls DoButtonEffect.
/// </summary>
public abstract class ButtonEffect : MonoBehaviour
{
    public abstract bool IsToggle { get; set; }

    public abstract bool IsActive { get; set; }

    public abstract Transform Target { get; set; }

    public abstract void DoButtonEffect();
}
