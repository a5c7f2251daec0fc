/*
 * A button effect that moves a target between its recorded start position and a world-space
 * endPosition, and presses the button mesh down while active. A non-toggle button springs back
 * once its move has finished and nothing stands on it. A toggle button stays until pressed again.
 */
using DG.Tweening;
using UnityEngine;

public class MoveTile : ButtonEffect
{
    [SerializeField] private bool isActive, isToggle;

    [SerializeField] private Transform target, button;
    bool actionDone;

    private Vector3 startPosition;

    [SerializeField] private Vector3 endPosition;

    public override bool IsToggle
    {
        get { return isToggle; }
        set { isToggle = value; }
    }

    public override bool IsActive
    {
        get { return isActive; }
        set { isActive = value; }
    }


    public override Transform Target
    {
        get { return target; }
        set { target = value; }
    }

    void Start()
    {
        startPosition = target.position;
    }


    public void Update()
    {
        if (isActive && actionDone)
        {
            // The box one unit above the button checks whether anything still stands on it.
            if (!Physics.CheckBox(transform.position + Vector3.up, Vector3.one * 0.45f))
            {
                if (!isToggle) 
                    if (isActive)
                        DoButtonEffect();
            }
        }
    }

    public override void DoButtonEffect()
    {
            
        if (isActive == false)
        {
            // The start is re-read on each activation, so the target returns to where it was just
            // before, not where it began the scene.
            startPosition = target.position;
        }
        button.DOMove(
            !isActive ? button.position + new Vector3(0, -0.086f, 0) : button.position + new Vector3(0, 0.086f, 0),
            0.1f);
        
        isActive = !isActive;
        actionDone = false;
        
        target.DOMove(isActive ? endPosition : startPosition, 0.3f).OnComplete(() =>
        {
            actionDone = true;
        });
    }
}
