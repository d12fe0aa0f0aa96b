/*
 * Plain state for a board: actor records grouped by an int key and arranged in rows, plus counters
 * and flags.
 */
using AbstractModels;
using System;
using System.Collections.Generic;
using Models.ActorRecord;
using UnityEngine;
using App.Collections2;

namespace Models.BoardState
{
	public class BoardState2 : ModelBase
	{
		public Dictionary<int, List<ActorRecord2>> ActorsByGroup;

		public List<List<ActorRecord2>> Rows;

		public int Index;

		public int Layers;

		public int Cursor;

		public int Selected;

		public int Pending;

		public bool IsLocked;

		public bool IsVisible;

		public bool IsReady;

		public int Round;

		public int Phase;

		public Vector3 Origin;

		public BoardState2()
		{
			// Groups are keyed by int using IntComparer.Default. Layers starts at 1, while the
			// other numbers start at 0.
			this.ActorsByGroup = new Dictionary<int, List<ActorRecord2>>(IntComparer.Default);
			this.Rows = new List<List<ActorRecord2>>();
			this.Layers = 1;
		}
	}
}
