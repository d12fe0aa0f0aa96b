/*
 * Base for step-driven lessons that walk the player through the UI with masks and arrows.
 * Subclasses supply the lesson type and an array of step factories. PlayFromStep wraps them in a
 * RunSteps iterator and stores it as the step routine, which outside code must pump. Each step
 * reads and writes currentStep to choose what runs next. Guide helpers create objects tracked in
 * SpawnedObjects, and ClearGuides destroys them and sends step -1 for the lesson's storage key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Actor;
using App.Layout;
using Gui;
using AbstractModels;
using Game.Client;
using GameDefinitions;
using LessonSystem;
using UiFactories;
using UnityEngine;
using x.NGUI.MonoBehavior;

namespace App.Lessons2
{
	public abstract class LessonBase : ModelBase
	{
		/// <summary>
		/// Every object made by the Create* helpers, kept so that ClearGuides can destroy it.
		/// </summary>
		protected List<GameObject> SpawnedObjects;
		/// <summary>
		/// RunSteps never advances this itself; a step must call SetCurrentStep, or the same step
		/// runs again.
		/// </summary>
		private int currentStep;
		private IEnumerator stepRoutine;
		[System.Runtime.CompilerServices.SpecialName]
		public abstract GameConstants2.LessonType GetLessonType();
		[System.Runtime.CompilerServices.SpecialName]
		protected abstract Func<IEnumerator>[] GetSteps();
		public void PlayFromStep(int a)
		{
			// Only stores the iterator; as iterator code, RunSteps, including SetCurrentStep, does
			// not start until the first MoveNext.
			this.SetStepRoutine(this.RunSteps(a));
		}
		private IEnumerator RunSteps(int initStep)
		{
			this.SetCurrentStep(initStep);
			Func<IEnumerator>[] steps = this.GetSteps();
			// The start index is not range-checked, so an out-of-range value throws on the first
			// MoveNext.
			Func<IEnumerator> stepFactory = steps[this.GetCurrentStep()];
			while (stepFactory != null)
			{
				IEnumerator stepEnumerator = stepFactory();
				UnityEngine.Debug.Log("run lesson: " + this.GetType() + " setp: " + this.GetCurrentStep());
				// Pumps the step's enumerator by hand and yields null once per move, so any value
				// the step yields is discarded.
				while (stepEnumerator.MoveNext())
				{
					yield return null;
				}
				// One extra frame after each step before the next index is read.
				yield return null;
				// A negative step, as stored by a step, ends the lesson quietly.
				if (this.GetCurrentStep() < 0)
				{
					yield break;
				}
				if (this.GetCurrentStep() >= steps.Length)
				{
					UnityEngine.Debug.LogError("invalid step: " + this.GetCurrentStep());
					yield break;
				}
				// A null entry in the array also ends the loop.
				stepFactory = steps[this.GetCurrentStep()];
			}
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int GetCurrentStep()
		{
			return this.currentStep;
		}
		[System.Runtime.CompilerServices.SpecialName]
		protected void SetCurrentStep(int a)
		{
			this.currentStep = a;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public IEnumerator GetStepRoutine()
		{
			return this.stepRoutine;
		}
		[System.Runtime.CompilerServices.SpecialName]
		private void SetStepRoutine(IEnumerator a)
		{
			this.stepRoutine = a;
		}
		public virtual void OnEnter()
		{
		}

		public virtual void OnExit()
		{
		}
		public virtual void ClearGuides()
		{
			foreach (GameObject gameObject in this.SpawnedObjects)
			{
				// Unity's overloaded null test also skips objects already destroyed elsewhere.
				if (gameObject != null)
				{
					UnityEngine.Object.Destroy(gameObject);
				}
			}
			this.SpawnedObjects.Clear();
			this.SaveLessonStep(-1);
		}
		// Lessons destroy their masks and arrows by the engine's Destroy.
		protected static void Destroy(UnityEngine.Object a)
		{
			UnityEngine.Object.Destroy(a);
		}

		protected GameObject CreateGuide(int a, int b, int c, int d)
		{
			// The four ints pass straight to ArrangeRect for the mask's area.
			GameObject gameObject = WidgetFactory.CreateLessonMask(new ArrangeRect(a, b, c, d));
			this.SpawnedObjects.Add(gameObject);
			return gameObject;
		}
		public static Vector2 ToScreenPosition(Vector3 a)
		{
			// Maps a center-origin, y-up position to top-left origin, y-down; with a 960×640 UI,
			// (100, 50) becomes (580, 270).
			return new Vector2((GuiManager.UiWidth / 2) + a.x, (GuiManager.UiHeight / 2) - a.y);
		}
		protected GameObject CreateGuideArrow(string a, int b, int c)
		{
			// The only helper passing true to CreateGuideArrow; the target and depth variants pass
			// false and set a target.
			GameObject gameObject = WidgetFactory.CreateGuideArrow(a, b, c, true);
			this.SpawnedObjects.Add(gameObject);
			return gameObject;
		}
		protected GameObject CreateTargetArrow(string a, int b, int c)
		{
			GameObject gameObject = WidgetFactory.CreateGuideArrow(a, b, c, false);
			gameObject.GetComponent<GuideArrow>().SetTargetPos(b, c);
			this.SpawnedObjects.Add(gameObject);
			return gameObject;
		}
		protected GameObject CreateImageTargetArrow(string a, int b, int c, int d)
		{
			GameObject gameObject = WidgetFactory.CreateGuideArrow(a, b, c, false);
			gameObject.GetComponent<GuideArrow>().SetImageTargetPos(b, c, d);
			this.SpawnedObjects.Add(gameObject);
			return gameObject;
		}
		protected GameObject CreateDepthArrow(string a, int b, int c)
		{
			GameObject gameObject = WidgetFactory.CreateGuideArrow(a, b, c, false);
			GuideArrow component = gameObject.GetComponent<GuideArrow>();
			component.SetTargetPos(b, c);
			component.SetDepth(7);
			this.SpawnedObjects.Add(gameObject);
			return gameObject;
		}
		protected GameObject CreateActorArrow(string a, ActorController b)
		{
			// Goes through CreateGuideArrow at (0, 0), so the arrow is tracked once, then pointed
			// at the actor.
			GameObject gameObject = this.CreateGuideArrow(a, 0, 0);
			gameObject.GetComponent<GuideArrow>().SetTargetActor(b);
			return gameObject;
		}
		public void SaveLessonStep(int a)
		{
			// ClearGuides sends -1 here.
			RequestSender.GetInstance().SendCommpairItem(LessonManager.ToStorageKey(this.GetLessonType()), a);
		}

		protected LessonBase()
		{
			// Created here so that the Create* helpers and ClearGuides never see a null list.
			this.SpawnedObjects = new List<GameObject>();
		}
	}
}
