// Stand-in for DOTween's animation component, which sets a tween up in the editor on the object
// that carries it: here the one the ring prefab uses, a move sideways by moveX and back over
// duration each way, looping until killed.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public float moveX, duration = 1;

        void Start() => transform.DOLocalMoveX(transform.localPosition.x + moveX, duration).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
    }
}
