using DG.Tweening;
using UnityEngine;

public class Basics : MonoBehaviour {

    public Transform cubeA, cubeB;

    void Start()
    {
        // Turns off tween recycling, turns on safe mode and logs only errors, before any tween
        // below is created.
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        // Simply move a transform by a relative (added) amount
        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);

        // Same tween done by tweening a normal Vector3 and applying it manually
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
    }
}
