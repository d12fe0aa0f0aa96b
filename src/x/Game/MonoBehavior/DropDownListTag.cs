/*
 * Empty component that declares no fields or behavior of its own.
 */
using UnityEngine;

namespace x.Game.MonoBehavior
{
	internal class DropDownListTag : MonoBehaviour
	{
	}
}
