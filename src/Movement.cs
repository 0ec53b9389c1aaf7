/*
 * Moves a sprite in one of two ways. In path mode it runs an HOTween position tween back and forth
 * along an HOPath for ever, paired with a DOTween interval chain that mirrors the sprite at the
 * end of each leg. Otherwise it sets the Rigidbody2D velocity for each direction and faces the
 * sprite the way it moves. MoveState keeps the last command, which HasBackgroud uses to check the
 * side being moved toward.
 */
using DG.Tweening;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Path;
using UnityEngine;

public class Movement : MonoBehaviour
{
    public bool moveByPath;
    public float speed = 2f;

    private bool movingLeft = true;
    private Transform myTransfrom;
    private MoveState moveState;
    private tk2dSprite sprite;
    private Vector3 currentScale;
    private HOPath movePath;
    private Holoville.HOTween.Tweener tweener;
    private Rigidbody2D mRigidBody2D;
    private float duration;
    private Sequence flipSequence;

    void Awake()
    {
        myTransfrom = transform;
        sprite = GetComponent<tk2dSprite>();
        currentScale = sprite.scale;

        if (moveByPath)
        {
            movePath = GetComponent<HOPath>();

        }
        mRigidBody2D = GetComponent<Rigidbody2D>();
    }

    public void StartMovingByPath()
    {

        // This needs moveByPath, since Awake only fetches the HOPath then. One leg lasts the
        // straight-line distance between the first and last points divided by speed, so points 6
        // units apart at speed 2 give 3 s. The tween and the flip chain both use that duration.
        duration = Mathf.Abs(Vector3.Distance(movePath.Points[0], (movePath.Points[movePath.Points.Length - 1]))) / speed;
        FlipX();
        // Loops(-1, Yoyo) runs the path forward and back with no end.
        tweener = HOTween.To(myTransfrom, duration, new TweenParms().Prop("position", movePath.MakePlugVector3Path().Is2D(false)).Ease(EaseType.Linear).Loops(-1, Holoville.HOTween.LoopType.Yoyo));
    }

    private void FlipX()
    {
        // This calls itself again on each completion so the sprite flips in step with each yoyo
        // leg, until StopTween or OnDestroy kills the chain.
        flipSequence = DG.Tweening.DOTween.Sequence().AppendInterval(duration).OnComplete(() =>
        {
            // movingLeft starts true, so the first flip sets x scale to -1, and the sign
            // alternates at the end of each leg after that.
            movingLeft = !movingLeft;
            if (movingLeft)
            {
                sprite.scale = Vector3.one;
            }
            else
            {
                sprite.scale = new Vector3(-1, 1, 1);
            }
            FlipX();
        });
    }

    // Move down
    public void MoveDown()
    {
        moveState = MoveState.FALLING;
        mRigidBody2D.velocity = Vector2.zero;
        // Vertical moves use twice the speed, so speed 2 gives 4 units per second.
        mRigidBody2D.velocity = Vector2.up * (-2 * speed);
    }

    public void MoveUp()
    {
        moveState = MoveState.UPPING;
        mRigidBody2D.velocity = Vector2.zero;
        mRigidBody2D.velocity = Vector2.up * (2 * speed);
    }

    public void SlowMoveDown()
    {
        moveState = MoveState.FALLING;
        mRigidBody2D.velocity = Vector2.up * (-2 * speed);
    }

    // Move left
    public void MoveLeft()
    {
        moveState = MoveState.MOVING_LEFT;
        // Moving left forces a positive x scale and moving right a negative one, keeping the size
        // read in Awake.
        currentScale.x = currentScale.x > 0 ? currentScale.x : -currentScale.x;
        sprite.scale = currentScale;
        mRigidBody2D.velocity = Vector2.zero;

        mRigidBody2D.velocity = -speed * Vector2.right;
    }

    // Move right
    public void MoveRight()
    {
        moveState = MoveState.MOVING_RIGHT;
        currentScale.x = currentScale.x > 0 ? -currentScale.x : currentScale.x;
        sprite.scale = currentScale;
        mRigidBody2D.velocity = Vector2.zero;
        mRigidBody2D.velocity = Vector2.right * speed;
    }

    public void StopMoving()
    {
        moveState = MoveState.STOP;
        if (moveByPath)
        {
            StopTween();
        }
        else
        {
            mRigidBody2D.velocity = Vector2.zero;
        }
    }

    public void FreeFallRotate()
    {
        moveState = MoveState.FALLING;
        GetComponent<Collider2D>().enabled = false;
        // Unlocking rotation and raising gravity let the body tumble. With its collider disabled
        // it no longer collides with anything as it falls.
        mRigidBody2D.fixedAngle = false;
        mRigidBody2D.gravityScale = 3;
        mRigidBody2D.velocity = new Vector3(-3, 6, 0);
    }

    public MoveState MoveState
    {
        get { return moveState; }
    }

    public bool HasBackgroud(bool hasLeftBackground, bool hasRightBackground)
    {
        // && binds tighter than ||, so the result is true when moving left with a left background
        // or moving right with a right one.
        if (moveState == MoveState.MOVING_LEFT && hasLeftBackground || moveState == MoveState.MOVING_RIGHT && hasRightBackground)
        {
            return true;

        }
        return false;
    }

    public void StopTween()
    {
        tweener.Pause();
        flipSequence.Kill();
    }

    void OnDestroy()
    {
        // Killing the chain stops its callback from touching the sprite after destruction.
        if (flipSequence != null)
        {
            flipSequence.Kill();
        }
    }
}
