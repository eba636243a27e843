/*
 * Interaction kinds and a bit-flag set of interactable properties. Undefined aliases the zero
 * member in both enums, and EInteractableType values are single bits, so they combine with | and
 * are tested with &.
 */
using System;
using UnityEngine;

namespace Interactions
{
	public enum EInteractionType
	{
		NoInteraction,
		Undefined = NoInteraction,
		DisposeTrash,
		EmptyBucket,
		FillBucket,
		OpenDoor,
		Pickup,
		BreakDebrisBall
	}

	[Flags]
	public enum EInteractableType
	{
		None = 0,
		Undefined = None,
		Solid = 1 << 0,
		Garbage = 1 << 1,
		Liquid = 1 << 2,
		Flammable = 1 << 3,
		Mop = 1 << 4,
		Player = 1 << 5,
	}
}
