/*
 * Steps through a three-part bag guide built on LessonBase. Step1 waits for the main panel, shows
 * an arrow on its LSDock until a LessonDockOpen event arrives, pauses half a second, then points
 * at the Bag element until a BagWindow opens and leaves a blank guide in xinshoushuziji. Step2
 * replaces that guide with a highlight on the Cost element and waits for the bag's CostTabAction.
 * Step3 checks the player's bag items and level, then highlights the DaKai element and waits for
 * SkillTabAction before saving step 3. A step that sees its window close stops without advancing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App;
using App.Attributes;
using App.Events;
using App.Lessons2;
using App.Text2;
using Bag.Views;
using Client.Utilities;
using Game.UI.MainHud;
using GameDefinitions;
using MainUi;
using Messages;
using Ui;

namespace TutorialLessons
{	
	[Name("Lesson_DAKAIXINSHOULIBAO")]
	class XinShouTutorial : LessonBase
	{
		public override GameConstants2.LessonType GetLessonType()
		{
			return GameConstants2.LessonType.LESSON_DAKAIXINSHOULIBAO;
		}
		
		protected override Func<IEnumerator>[] GetSteps() { return new Func<IEnumerator>[] { Step1, Step2, Step3}; }
		/// <summary>
		/// Blank guide handed from Step1 to Step2: created once a BagWindow opens, listed in
		/// SpawnedObjects, destroyed when Step2 draws the Cost highlight.
		/// </summary>
		GameObject xinshoushuziji;

		/// <summary>
		/// Holding xilipinId is enough for Step3 to continue; for dakailipinId the item table level
		/// must also be reached.
		/// </summary>
		private const int xilipinId = 160051;
		private const int dakailipinId = 160052;

		private IEnumerator Step1()
		{
			SaveLessonStep(0);
			BaseWindow mainview = null;
			while (mainview == null)
			{
				mainview = GameGlobals.GetInstance().GetGuiManager().GetView<MainUiPanel>();
				yield return null;
			}
			var dock = mainview.FindChildElement ("LSDock");
			var pos = GameHelpers.GetUiScaledPosition (dock.GameObject);
			string strType = GameGlobals.GetInstance().GetCurrentUserData().GetString ("xinshouzhiyin-dianjizhankai", false);
			var obj = CreateDepthArrow (ColorPalette.WhiteColor + strType, (int)pos.x, (int)pos.y - 20 - 7);
			bool open = false;
			// The handler unsubscribes itself, so only the first LessonDockOpen sets the flag.
			var sub = EventBus.Subscribe (MessageKeys.LessonDockOpen);
			sub.Handler = (args) => {
				open = true;
				sub.Unsubscribe();
			};
			while (!open)
				yield return null;
			UnityEngine.Object.Destroy (obj);

			// Destroy takes effect later in the frame and Unity's null comparison turns true after
			// that, so this waits until the arrow is really gone.
			while (obj != null)
				yield return null;
			if(mainview.GameObject == null)
				yield break;
			// Subtracts each frame's deltaTime until half a second has passed; at 60 frames per
			// second that is about 30 frames.
			float waitSeconds = 0.5f;
			while (waitSeconds > 0f)
			{
				waitSeconds -= Time.deltaTime;
				yield return null;
			}
			var el1 = mainview.FindChildElement("Bag");
			var pos1 = GameHelpers.GetUiScaledPosition(el1.GameObject);
			string strType1 = GameGlobals.GetInstance().GetCurrentUserData().GetString("xinshouzhiyin-chuanzhuangbei1", false);
			var obj1 = CreateDepthArrow(ColorPalette.WhiteColor + strType1, (int)pos1.x+23, (int)pos1.y - 70 -2);

			BaseWindow p = null;
			while (true)
			{
				p = GameGlobals.GetInstance().GetGuiManager().GetView<BagWindow>();
				if (p != null)
				{
					this.xinshoushuziji = CreateGuide(0, 0, 0, 0);
					SpawnedObjects.Add(this.xinshoushuziji);
					break;
				}
				else if (!(mainview.DataContext as MainHudPanel).IsOpen)
				{
					// Reached when the MainHudPanel behind the main view reports closed before any
					// BagWindow opens: the arrow is removed and the step ends without saving or
					// advancing.
					UnityEngine.Object.Destroy(obj1);
					while (obj1 != null)
						yield return null;
					yield break;
				}
				yield return null;
			}
			UnityEngine.Object.Destroy(obj1);

			while (obj1 != null)
				yield return null;
			UnityEngine.Object.Destroy(obj1);

			while (obj1 != null)
				yield return null;
			//更新与完成标志//
			SaveLessonStep(1);
			SetCurrentStep(GetCurrentStep() + 1);
		}
     
		private IEnumerator Step2()
        {
            BaseWindow p = null;
			while (p == null)
			{
				p = GameGlobals.GetInstance().GetGuiManager().GetView<BagWindow>();
				yield return null;
			}

			var el1 = p.FindChildElement("Cost");
			if (el1 == null)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }
            var pos1 = GameHelpers.GetUiScaledPosition(el1.GameObject);
			var vector = ToScreenPosition(pos1);
			//添加阴影//
			UnityEngine.Object.Destroy(this.xinshoushuziji);
            var highlight = CreateGuide((int)vector.x, (int)vector.y, el1.ActualWidth, el1.ActualHeight);
           
            string strType1 = GameGlobals.GetInstance().GetCurrentUserData().GetString("xinshouzhiyin-chuanzhuangbei2", false);
            var obj1 = CreateTargetArrow(ColorPalette.WhiteColor + strType1, (int)pos1.x+10 , (int)pos1.y-10-15);

            bool clicktabCost = false;
            var xlpBag = p as BagWindow;
            xlpBag.CostTabAction = new Action( ()=> { clicktabCost = true; });
            // Ends on a Cost tab click or once no BagWindow is returned.
            while (!clicktabCost && GameGlobals.GetInstance().GetGuiManager().GetView<BagWindow>() != null)
                    yield return null;         
            UnityEngine.Object.Destroy(obj1);
     
            UnityEngine.Object.Destroy(highlight);
            //更新与完成标志//
            if (GameGlobals.GetInstance().GetGuiManager().GetView<BagWindow>() != null)
            {
                // Only a still-open bag moves on to Step3; otherwise the current step stays as it
                // was.
                SetCurrentStep(GetCurrentStep() + 1);
            }
        }

		private IEnumerator Step3()
		{
			BaseWindow p =null;
			while (p == null)
			{
				p = GameGlobals.GetInstance().GetGuiManager().GetView<BagWindow>();
				yield return null;
			} 

			bool flag = false;
            var _take_gift = GameGlobals.GetInstance().GetLocalPlayerState().BagItems;
			// Example: no 160051 but a 160052 whose table lv is 10 with player level 12 gives flag
			// true; at level 8 the guide stops with step -1.
			if(_take_gift.ContainsKey(xilipinId))
			    flag = true;
			else if(_take_gift.ContainsKey(dakailipinId))
			{
				var xinli = GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(dakailipinId);
				var level = GameGlobals.GetMainPlayer().GetActorInfo().Level;
				var canlingqu = xinli.Value.lv;
				if(canlingqu <= level)
					flag = true;
			}		
			if(flag == false)
			{
				//发送更新与完成标志，结束教学//
				SetCurrentStep(-1);
				SaveLessonStep(-1);
				yield break;
			}
			// Zero-size guide shown only until the DaKai element's position is known.
			var placeholder = CreateGuide(0, 0, 0, 0);

			//操作//
			var cost_add = p.FindChildElement("DaKai");
			if (cost_add == null)
			{
				SaveLessonStep (-1);
				SetCurrentStep (-1);
				yield break;
			}
			var pos1 = GameHelpers.GetUiScaledPosition(cost_add.GameObject);
			var vector = ToScreenPosition(pos1);
			UnityEngine.Object.Destroy(placeholder);
			var obj1 = CreateGuide((int)vector.x,(int)vector.y, cost_add.ActualWidth, cost_add.ActualHeight);

			//添加提示//
			string strType = GameGlobals.GetInstance().GetCurrentUserData().GetString("xinshouzhiyin-chuanzhuangbei4", false).ToString();
			var chuanzhuangbeitishi1 = CreateTargetArrow(ColorPalette.WhiteColor + strType , (int)pos1.x+10, (int)pos1.y-10-15);

			bool clickdaKaiBtn = false;
			var bagview = p as BagWindow;
            var vAction = new Action(() => { clickdaKaiBtn = true; });
     
            // The DaKai prompt completes through the bag's SkillTabAction hook.
            bagview.SkillTabAction = vAction;
			while(!clickdaKaiBtn && GameGlobals.GetInstance().GetGuiManager().GetView<BagWindow>()!=null)
			    yield return null;

            UnityEngine.Object.Destroy(chuanzhuangbeitishi1);
     
			UnityEngine.Object.Destroy(obj1);
		
			// Closing the bag before the click ends the step without saving or advancing.
			if(GameGlobals.GetInstance().GetGuiManager().GetView<BagWindow>()==null)
				yield break;

			while(chuanzhuangbeitishi1 != null)
				yield return null;

            SaveLessonStep(3);
			SetCurrentStep(-1);

		}
	}
}
