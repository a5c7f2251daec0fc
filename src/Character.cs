/*
 * Moves a grid character one cell per call and chooses the effect from the colliders in the target
 * cell. It can walk onto a tile of the other colour, slide two cells over ice, press a button,
 * take a key, step into a collectible, open the matching lock or push a movable tile. Steps are
 * DOTween tweens, and isMoving stays set until the tween completes. FixedUpdate respawns the
 * character when there is no floor under it or it stands on its own colour. OnEnable and OnDisable
 * keep GameManager.playerCharacters matched to the enabled characters.
 */
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public abstract class Character : MonoBehaviour
{
    public bool isMoving;
    public bool CanMove=true;
    protected TileColor characterColor;
    protected Key heldKey;

    /// <summary>
    /// Reads true only when no key is held; the setter ignores its value and clears the key, which
    /// is how ReturnToSpawn drops keys.
    /// </summary>
    public bool HeldKey
    {
        get
        {
            if (heldKey == null)
            {
                return true;
            }

            return false;
        }
        set { heldKey = null; }
    }

    public TileColor CharacterColor
    {
        get { return characterColor; }
    }

    [SerializeField] protected ParticleSystem moveParticle;
    [SerializeField] protected AudioSource aSource;
    [SerializeField] protected Animator anim;

    const string WALK = "walk";
    const string PUSH = "push";
    const string FALL = "fall";
    private int animationLayer;

    /// <summary>
    /// Enable order sets the indices GameManager.AtEnd reads, so two characters must be registered
    /// before an end tile is reached.
    /// </summary>
    private void OnEnable()
    {

        GameManager.AddCharacter(this);
    }

    private void OnDisable()
    {
        GameManager.playerCharacters.Remove(this);
    }

    public bool AtEnd
    {
        get
        {
            return atEnd;
        }
        set { atEnd = value; }
    }

    private bool atEnd;

    /// <summary>
    /// Keeps the first key; another is ignored until the held key is cleared.
    /// </summary>
    public virtual void GetKey(Key key)
    {
        if (heldKey == null)
        {
            heldKey = key;
        }
    }

    protected virtual void Move(Vector3 dir)
    {

        if (isMoving)
            if(CanMove)
                return;

        // The 0.45 half-extent keeps the box inside the neighbouring cell: from z 0, moving
        // forward checks z 0.55 to 1.45, touching neither the current cell nor the one after.
        var overlapBox = Physics.OverlapBox(transform.position + dir, Vector3.one * 0.45f);
        if (overlapBox.Length != 0)
        {
            // A single collider is handled as a bare floor tile to step onto.
            if (overlapBox.Length == 1)
            {
                overlapBox[0].TryGetComponent<TileTag>(out TileTag tileTag);
                if (tileTag != null)
                {

                    // Characters walk only on tiles of the other colour; FixedUpdate respawns one
                    // standing on its own colour.
                    if (tileTag.TileColor != characterColor)
                    {
                        if (!tileTag.requiresTwo && !tileTag.isIce)
                        {
                            isMoving = true;
                            transform.DOMove(transform.position + dir, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                            {
                                isMoving = false;
                            });
                            moveParticle.Play();
                            aSource.pitch = Random.Range(0.7f, 1.5f);
                            aSource.Play();
                            PlayAnimationClip(WALK, dir);
                        }
                    }

                    if (tileTag.isButton)
                    {
                        tileTag.DoButton();
                    }

                    // Ice slides two cells in one second, the same speed as a normal step,
                    // whatever the tile's colour.
                    if (tileTag.isIce)
                    {
                        isMoving = true;
                        transform.DOMove(transform.position + dir * 2, 1).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            isMoving = false;
                        });
                        moveParticle.Play();
                        aSource.pitch = Random.Range(0.7f, 1.5f);
                        aSource.Play();
                        PlayAnimationClip(WALK, dir);
                    }

                   


                    // Every single-collider step overwrites atEnd, so stepping off an end tile
                    // clears it.
                    atEnd = tileTag.endTile;

                    // Only an end tile of the other colour reports to GameManager.AtEnd, which
                    // loads the next stage once both registered characters have AtEnd set.
                    if (atEnd)
                    {
                        if (tileTag.TileColor != characterColor)
                       GameManager.AtEnd();
                       
                    }
                }
            }

            // Two colliders mean an object sits on the cell's floor; several of the checks below
            // can act in the same call.
            if (overlapBox.Length == 2) 
            {
                foreach (var oB in overlapBox)
                {
                    // The collectible counts itself on collision; this branch only walks the
                    // character into the cell.
                    oB.TryGetComponent<Collectible>(out Collectible collectible);
                    if (collectible != null)
                    {
                        isMoving = true;
                        transform.DOMove(transform.position + dir, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            isMoving = false;
                        });
                        moveParticle.Play();
                        aSource.pitch = Random.Range(0.7f, 1.5f);
                        aSource.Play();
                        PlayAnimationClip(WALK, dir);
                        break;
                    }
                }

                // A held key opens only the IsLocked it references, and the key is still held
                // afterwards.
                if (heldKey != null)
                {
                    foreach (var oB in overlapBox)
                    {
                        oB.TryGetComponent<IsLocked>(out IsLocked isLocked);
                        if (isLocked)
                        {
                            if (heldKey.KeyLock == isLocked)
                            {
                                isLocked.Unlock();
                                break;
                            }
                        }
                    }
                }

                else
                {
                    if (heldKey == null)
                    {
                        foreach (var oB in overlapBox)
                        {
                            // TryGetComponent writes null into heldKey for colliders without a
                            // Key, so only a found key is left after the loop.
                            oB.TryGetComponent<Key>(out heldKey);
                            if (heldKey != null)
                            {
                                isMoving = true;
                                transform.DOMove(transform.position + dir, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                                {
                                    isMoving = false;
                                });
                                moveParticle.Play();
                                PlayAnimationClip(WALK, dir);
                                aSource.pitch = Random.Range(0.7f, 1.5f);
                                aSource.Play();
                                // The key is hidden rather than destroyed, so Stage.ResetStage can
                                // show it again.
                                heldKey.GetComponent<Collider>().enabled = false;
                                heldKey.GetComponent<Renderer>().enabled = false;
                                break;
                            }
                        }
                    }
                }


                // Any immovable tile in the cell blocks pushing entirely.
                bool canMove = true;
                foreach (var o in overlapBox)
                {
                    o.TryGetComponent<TileTag>(out TileTag tileTag);
                    if (tileTag != null)
                    {
                        if (tileTag.isImmovable)
                        {
                            canMove = false;
                            break;
                        }
                    }
                }

                if (canMove)
                {
                    foreach (var oB in overlapBox)
                    {
                        oB.TryGetComponent<TileTag>(out TileTag tileTag);
                        if (tileTag != null)
                        {
                            // Only the first movable tile that does not need two characters is
                            // pushed.
                            if (tileTag.movable)
                                if (!tileTag.requiresTwo)
                                {
                                    tileTag.Move(dir);
                                    PlayAnimationClip(PUSH, dir);
                                    aSource.pitch = Random.Range(0.7f, 1.5f);
                                    aSource.Play();
                                    break;
                                }
                        }
                    }
                }
            }
        }
    }

    private void FixedUpdate()
    {
        if (isMoving)
            return;
        
        if(CanMove)
        {
           
            // This box spans from 0.05 to 0.95 units below the character's position; if it hits
            // nothing, there is no floor, and the character falls and respawns.
            if (Physics.CheckBox(transform.position + Vector3.down * 0.5f, Vector3.one * 0.45f))
            {
                // The tile itself is looked up one full cell down.
                var overlapBox = Physics.OverlapBox(transform.position + Vector3.down, Vector3.one * 0.45f);

                if (overlapBox.Length != 0)
                {
                    foreach (var o in overlapBox)
                    {
                        o.TryGetComponent(out TileTag tileTag);
                        if (tileTag != null)
                        {
                            if (tileTag.TileColor == characterColor)
                            {
                                GameManager.Respawn(this);
                                PlayAnimationClip(FALL, Vector3.back);
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // CanMove is cleared before respawning, so later FixedUpdate calls skip this check
                // while the respawn tweens run.
                CanMove = false;
                PlayAnimationClip(FALL, Vector3.back);
                GameManager.Respawn(this);
            }
        }
    }

    /// <summary>
    /// Restarts the clip from its beginning on animationLayer and turns the character to face dir.
    /// </summary>
    public void PlayAnimationClip(string clip, Vector3 dir)
    {
        anim.Play(clip, animationLayer, 0f);

        transform.rotation = Quaternion.LookRotation(dir);
    }
}
