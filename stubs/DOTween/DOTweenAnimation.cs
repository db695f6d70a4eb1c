// Stand-in for DOTween's animation component, which sets a tween up in the editor on the object
// that carries it: here the one the ring prefab uses, a move sideways by moveX and back, a second
// each way, looping until killed.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public float moveX;

        void Start() => transform.DOLocalMoveX(transform.localPosition.x + moveX, 1).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
    }
}
