/*
 * Empty MonoBehaviour with no fields or methods; attaching it adds nothing.
 */
using UnityEngine;
using Hc.LevelEditor;
using DG.Tweening;

public class AnimationGenerator : MonoBehaviour
{
}
