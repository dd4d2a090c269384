/*
 * Empty MonoBehaviour base class for the display components below.
 */
using UnityEngine;

public class DisplayBase : MonoBehaviour
{
}
