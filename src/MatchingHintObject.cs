/*
 * Holds the three sprite renderers a matching hint fills: both parents and the result.
 */
using UnityEngine;

public class MatchingHintObject : DisplayBase
{
	public SpriteRenderer animal1;
	public SpriteRenderer animal2;
	public SpriteRenderer result;
}
