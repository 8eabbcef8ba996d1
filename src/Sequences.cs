using DG.Tweening;
using UnityEngine;

public class Sequences : MonoBehaviour
{

    public Transform target; // Target we'll animate

    void Start()
    {

        Sequence mySequence = DOTween.Sequence();

        // Add a move tween to the sequence (calling Append() will add it immediately after the previous one)
        mySequence.Append(target.DOMoveY(2, 1));

        // Also add a rotation and a scale tween to the sequence
        // Use Join(), which inserts the tween at the same time as the previous one
        mySequence.Join(
            target.DORotate(new Vector3(0, 135, 0), 1, RotateMode.Fast)
        );
        mySequence.Append(target.DOScaleY(0.2f, 1));

        // Duration is read after both Appends, so it spans the whole sequence: 1s for the move
        // plus rotate, plus 1s for the scale, which is 2s.
        float sequenceDuration = mySequence.Duration();
		// Starts at time 0 and lasts that full 2s, so the X move runs alongside every other tween.
		mySequence.Insert(0, target.DOMoveX(4, sequenceDuration).SetRelative()); // Inserted at the same time as the first Append tween

        // Make the whole sequence repeat 4 times, which will also repeat every single tween in it
        mySequence.SetLoops(4, LoopType.Yoyo);
    }
}
