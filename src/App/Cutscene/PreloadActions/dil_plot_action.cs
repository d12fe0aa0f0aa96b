/*
 * Each class here is a cutscene action: its constructor takes the runner and one typed action-data
 * object, and its Run coroutine casts that data back to its own type and starts one effect through
 * the GameGlobals singleton. Some actions end at once with yield break. Others yield null once per
 * frame until a task handle, a mask transition, a timer or a click says they are finished. The
 * only state these actions share is game-wide: cameras, screen masks, audio, actors and
 * UnityEngine.Time.timeScale. Because SetTimeScaleAction changes timeScale, and Time.deltaTime
 * scales with it, it alters how long the timer-based waits in the camera and dialogue actions
 * last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace App.Cutscene.PreloadActions
{
    internal class PreloadAssetAction:App.Cutscenes.Actions.CutsceneAction
    {
        public PreloadAssetAction(App.Cutscenes.Runtime.CutsceneRunner runner ,  global::Cutscene.Action.ChangeScene.ChangeSceneActionData actionData):base(runner,actionData)
        {
        }

        public override IEnumerator Run()
        {
                global::Cutscene.Action.ChangeScene.ChangeSceneActionData data = this.actionData as global::Cutscene.Action.ChangeScene.ChangeSceneActionData;

                // LoadScene returns a TaskHandle instead of blocking, so the coroutine can give up
                // control while the scene loads.
                TaskRuntime.TaskHandle flowChartRunner = App.GameGlobals.GetInstance().GetGameFlow().LoadScene(data.SceneName);
                
                // Polls the handle once per frame, so Run finishes in the first frame after IsDone
                // turns true.
                while( !flowChartRunner.IsDone())
                {
                    yield return null;
                }

            }
    }
}
namespace App.Cutscene.FadeInActions
{
    internal class FadeInScreenAction:App.Cutscenes.Actions.CutsceneAction
    {
        public FadeInScreenAction(App.Cutscenes.Runtime.CutsceneRunner runner ,  global::Cutscene.Action.FadeIn.FadeInActionData actionData):base(runner,actionData)
        {
        }

        public override IEnumerator Run()
        {
                global::Cutscene.Action.FadeIn.FadeInActionData data = this.actionData as global::Cutscene.Action.FadeIn.FadeInActionData;

                x.Game.SceneMaskEffectDat_FadeToColor fadeIn = new x.Game.SceneMaskEffectDat_FadeToColor();
                fadeIn.m_easingType = x.Game.EasingType.Default;
                // Starts from whatever colour the mask already has, so the fade continues from the
                // last fade-out; the target's alpha of 0 leaves the mask transparent at the end.
                fadeIn.m_useCurrentColor = true;
                fadeIn.m_targetColor = new UnityEngine.Color(-1 ,  -1 ,  -1 ,  0);

                // StartTransition runs over data.Duration and returns a MaskTransition, which the
                // loop below polls until it is finished.
                global::Effects.Transitions.MaskTransition effect = App.GameGlobals.GetInstance().ScreenMask.StartTransition(fadeIn ,  data.Duration);

                while( !effect.IsDone())
                {
                    yield return null;
                }

            }
    }
}
namespace App.Cutscene.FadeOutActions
{
    internal class FadeOutScreenAction:App.Cutscenes.Actions.CutsceneAction
    {
        public FadeOutScreenAction(App.Cutscenes.Runtime.CutsceneRunner runner ,  global::Cutscene.Action.FadeOut.FadeOutActionData actionData):base(runner,actionData)
        {
        }

        public override IEnumerator Run()
        {
                global::Cutscene.Action.FadeOut.FadeOutActionData data = this.actionData as global::Cutscene.Action.FadeOut.FadeOutActionData;

                // Logs the requested duration before the transition starts.
                global::Logging.DebugLog.LogInfo("Fade out start: " + data.Duration);

                x.Game.SceneMaskEffectDat_FadeToColor fadeIn = new x.Game.SceneMaskEffectDat_FadeToColor();

                fadeIn.m_easingType = x.Game.EasingType.Default;

                // UseWhite picks between two fades: white from a fixed start colour, or black from
                // the current colour.
                if( data.UseWhite == true)
                {
                // The white fade ignores the current mask colour and always starts from fully
                // transparent white, ending at opaque white.
                fadeIn.m_useCurrentColor = false;
                fadeIn.m_initColor = new UnityEngine.Color(1 ,  1 ,  1 ,  0);
                fadeIn.m_targetColor = new UnityEngine.Color(1 ,  1 ,  1 ,  1);
                }
                else
                {
                // The black fade sets no start colour, because it begins from the mask's current
                // colour and ends at opaque black.
                fadeIn.m_useCurrentColor = true;
                fadeIn.m_targetColor = new UnityEngine.Color(0 ,  0 ,  0 ,  1);
                }


                // Waits on the transition the same way FadeInScreenAction does, one frame per
                // poll.
                global::Effects.Transitions.MaskTransition effect = App.GameGlobals.GetInstance().ScreenMask.StartTransition(fadeIn ,  data.Duration);

                while( !effect.IsDone())
                {
                    yield return null;
                }

            }
    }
}
namespace App.Cutscene.NpcTargetActions
{
    internal class NpcTargetAction:App.Cutscenes.Actions.CutsceneAction
    {
        public NpcTargetAction(App.Cutscenes.Runtime.CutsceneRunner runner ,  global::Cutscene.Action.SetVisible.SetVisibleActionData actionData):base(runner,actionData)
        {
        }

        public override IEnumerator Run()
        {
                global::Cutscene.Action.SetVisible.SetVisibleActionData data = this.actionData as global::Cutscene.Action.SetVisible.SetVisibleActionData;

                // When the actor has no target, nothing changes and the action still finishes at
                // once.
                if( this.Actor().Target() != null )
                {
                    this.Actor().Target().SetVisible(data.Visible);
                }

                // yield break ends Run on its first step, so this action takes no frames.
                yield break;
            }
    }
}
namespace App.Cutscene.EffectActions
{
    internal class SpawnEffectAction:App.Cutscenes.Actions.CutsceneAction
    {
        public SpawnEffectAction(App.Cutscenes.Runtime.CutsceneRunner runner ,  global::Cutscene.Action.PlayEffect.PlayEffectActionData actionData):base(runner,actionData)
        {
        }

        public override IEnumerator Run()
        {
                global::Cutscene.Action.PlayEffect.PlayEffectActionData data = this.actionData as global::Cutscene.Action.PlayEffect.PlayEffectActionData;

                // The config is loaded from the path "Cutscene/Effect/" plus EffectName; for
                // example, "Smoke" loads "Cutscene/Effect/Smoke".
                x.Game.MonoBehavior.CutsceneEffectConfig config = App.GameGlobals.GetInstance().GetResourceManager().Load<x.Game.MonoBehavior.CutsceneEffectConfig>("Cutscene/Effect/" + data.EffectName);

                // A missing config only logs an error and spawns nothing, and the action still
                // completes normally.
                if( config == null )
                {
                    global::Logging.DebugLog.LogError("Can not find cutscene effect: " + data.EffectName);
                }
                else
                {
                    // Copies the effect settings from the config into the spawn info; rotation is
                    // always identity and the layer is always Layers.Effect.
                    App.Effects.EffectSpawnInfo param = new App.Effects.EffectSpawnInfo();

                    param.followParent = config.m_effect.m_bind;
                    param.lifetime = config.m_effect.m_effectDuration;
                    param.layer = x.Game.Layers.Effect;
                    param.localOffset = config.m_effect.m_localOffset;
                    param.prefab = config.m_effect.m_effectPrefab;
                    param.rotation = UnityEngine.Quaternion.identity;
                    param.worldOffset = config.m_effect.m_worldOffset;

                    // With no target, param.parent is never assigned and keeps its default value.
                    if( this.Actor().Target() != null )
                    {
                        // Both custom spawn-point kinds look up a named socket on the target
                        // through m_customSpawnPoint; every other kind parents the effect to the
                        // target's own transform.
                        if( config.m_effect.m_effectSpawnPoint == x.Game.EffectSpawnPoint.SelfCustom ||  config.m_effect.m_effectSpawnPoint == x.Game.EffectSpawnPoint.TargetCustom )  
                        {
                            param.parent = this.Actor().Target().FindSocket(config.m_effect.m_customSpawnPoint).transform;
                        }
                        else
                        {
                            param.parent = this.Actor().Target().GetTransform();
                        }
                    }

                    App.GameGlobals.GetInstance().GetEffectManager().SpawnEffect(param);
                }

                yield break;
            }
    }
}
namespace App.Cutscene.FadeTextActions
{
    internal class FadeTextAction:App.Cutscenes.Actions.CutsceneAction
    {
        public FadeTextAction(App.Cutscenes.Runtime.CutsceneRunner runner ,  global::Cutscene.Action.FadeText.FadeTextActionData actionData):base(runner,actionData)
        {
        }

        public override IEnumerator Run()
        {
                global::Cutscene.Action.FadeText.FadeTextActionData data = this.actionData as global::Cutscene.Action.FadeText.FadeTextActionData;

                x.Game.MaskEffectData_FadeText fadeInData = new x.Game.MaskEffectData_FadeText();
                
                // Each "|" in the authored text becomes a line break, so "Day one|Dawn" shows on
                // two lines.
                var text = data.Text.Replace("|","\n");

                // Passes the "_PLAYERNAME" token and the main player's name to Format together
                // with the text.
                fadeInData.m_text = App.GameGlobals.GetInstance().GetCurrentUserData().Format(text , "_PLAYERNAME" ,  App.GameGlobals.GetMainPlayer().GetInfo().Name);

                // Runs on ScreenMaskUI rather than ScreenMask, then waits for the transition frame
                // by frame.
                global::Effects.Transitions.MaskTransition effect = App.GameGlobals.GetInstance().ScreenMaskUI.StartTransition(fadeInData ,  data.Duration);

                while( !effect.IsDone())
                {
                    yield return null;
                }

            }
    }
}
namespace App.Cutscene.CameraMoveActions
{
    internal class MoveCameraAction:App.Cutscenes.Actions.CutsceneAction
    {
        public MoveCameraAction(App.Cutscenes.Runtime.CutsceneRunner runner ,  global::Cutscene.Action.MoveCamera.MoveCameraActionData actionData):base(runner,actionData)
        {
        }

        public override IEnumerator Run()
        {
                global::Cutscene.Action.MoveCamera.MoveCameraActionData data = this.actionData as global::Cutscene.Action.MoveCamera.MoveCameraActionData;

                //移动到新的摄像机位置
                UnityEngine.Vector3 slotPos;
                UnityEngine.Quaternion slotRot;
                // Reads the position and rotation of the spawner slot named in the data; the
                // rotation is replaced two lines below.
                App.GameGlobals.GetInstance().GetGameFlow().GetMainSpawner().GetSlotTransform3D(data.Slot, out slotPos, out slotRot);

                // Following is stopped before the move is issued; RotateCameraAction later
                // restarts it with FollowTransform.
                App.GameGlobals.GetInstance().GetCameraController().StopFollow();
                var mainCamera = App.GameGlobals.GetInstance().GetCameraController().MainCamera;

                //Update camera rotation
                slotRot = mainCamera.transform.rotation;

                var lookVec = mainCamera.transform.forward;
                // Moves back along the view direction by the controller's distance: a slot at
                // (0,0,10), forward (0,0,1) and distance 5 give (0,0,5).
                slotPos -= lookVec * App.GameGlobals.GetInstance().GetCameraController().GetDistance(); //向后偏移摄像机距离


                App.GameGlobals.GetInstance().GetCameraController().MoveToPosition(slotPos,slotRot ,data.Duration);

                float wait = data.Duration;

                // The loop keeps running while wait is zero or more, so it always yields at least
                // once: Duration 1 with a frame delta of 0.25 yields 5 times, and Duration 0
                // yields once.
                while( wait >= 0)
                {
                wait -= UnityEngine.Time.deltaTime;
                    yield return null;
                }

            }
    }
}
namespace App.Cutscene.CameraRotateActions
{
    internal class RotateCameraAction:App.Cutscenes.Actions.CutsceneAction
    {
        public RotateCameraAction(App.Cutscenes.Runtime.CutsceneRunner runner ,  global::Cutscene.Action.ResetCamera.ResetCameraActionData actionData):base(runner,actionData)
        {
        }

        public override IEnumerator Run()
        {
                global::Cutscene.Action.ResetCamera.ResetCameraActionData data = this.actionData as global::Cutscene.Action.ResetCamera.ResetCameraActionData;

                // Restores the camera rotation stored on the runner's cutscene before following
                // starts again.
                App.GameGlobals.GetInstance().GetCameraController().MainCamera.transform.rotation = this.runner.Cutscene.CameraRotation;

                // Makes the camera follow the main player's transform again, over data.Duration.
                App.GameGlobals.GetInstance().GetCameraController().FollowTransform(App.GameGlobals.GetInstance().GetActorManager().MainPlayer.GetTransform() , data.Duration);

                // Uses the same countdown as MoveCameraAction, so it is affected by timeScale in
                // the same way.
                float wait = data.Duration;

                while( wait >= 0)
                {
                wait -= UnityEngine.Time.deltaTime;
                    yield return null;
                }

            }
    }
}
namespace App.Cutscene.MusicWaitActions
{
    internal class WaitMusicAction:App.Cutscenes.Actions.CutsceneAction
    {
        public WaitMusicAction(App.Cutscenes.Runtime.CutsceneRunner runner ,  global::Cutscene.Action.CameraAnimation.CameraAnimationActionData actionData):base(runner,actionData)
        {
        }

        public override IEnumerator Run()
        {
                global::Cutscene.Action.CameraAnimation.CameraAnimationActionData data = this.actionData as global::Cutscene.Action.CameraAnimation.CameraAnimationActionData;
                
                // Starts a camera-controller task named by AnimationName and waits for its handle
                // to finish.
                TaskRuntime.TaskHandle flowChartRunner = App.GameGlobals.GetInstance().GetCameraController().LoadTask(data.AnimationName);
                
                while( !flowChartRunner.IsDone())
                {
                    yield return null;
                }

            }
    }
}
namespace App.Cutscene.DialogueActions
{
    internal class DialogueAction:App.Cutscenes.Actions.CutsceneAction
    {
        public DialogueAction(App.Cutscenes.Runtime.CutsceneRunner runner ,  global::Cutscene.Action.NpcTalk.NpcTalkActionData actionData):base(runner,actionData)
        {
        }

        public override IEnumerator Run()
        {
                global::Cutscene.Action.NpcTalk.NpcTalkActionData data = this.actionData as global::Cutscene.Action.NpcTalk.NpcTalkActionData;

                // ShowTalkView takes data.Reverse; the returned view is cast to StoryTalkView, and
                // its DataContext to the view model filled in below.
                var dialog = App.GameGlobals.GetInstance().GetGuiManager().ShowTalkView(data.Reverse) as App.Story.StoryTalkView;
                App.Story.Models.StoryTalkViewModel dialInfo = dialog.DataContext as App.Story.Models.StoryTalkViewModel;

                // NpcId 0 makes the main player the speaker; any other id is looked up as an actor
                // and in the NPC table.
                if( data.NpcId == 0 )
                {
                dialInfo.PlayerName = App.GameGlobals.GetInstance().GetActorManager().MainPlayer.GetInfo().Name;

                // In Wukong mode the portrait is the fixed "sunwukong" image.
                if(App.GameGlobals.GetInstance().GetSingleMode().IsWukongMode)
                {
                    dialInfo.NpcImage = "NPCPic/" + "sunwukong";
                    }
                else
                {
                    // Otherwise the portrait is the icon of the weapon-table row for the player's
                    // Job, passed through ApplySex with the player's sex.
                    var itemConf = App.GameGlobals.GetInstance().GetDataManager().GetWeaponTable().GetItem(App.GameGlobals.GetInstance().GetActorManager().MainPlayer.GetInfo().Job);
                    var sex = App.GameGlobals.GetMainPlayer().GetInfo().Sex;

                    dialInfo.NpcImage = "NPCPic/" + global::Config.GameConstants2.ApplySex(itemConf.Value.icon ,  sex);
                    }
                }
                else
                {
                    // The name comes from the live actor with NpcId, and the portrait from that
                    // NPC's table entry.
                    dialInfo.PlayerName = App.GameGlobals.GetInstance().GetActorManager().FindActor(data.NpcId).GetInfo().Name;
                    //获取npc形象
                    var npcConf = App.GameGlobals.GetInstance().GetDataManager().GetNpcTable().GetItem(data.NpcId);
                    dialInfo.NpcImage = "NPCPic/" + npcConf.Value.GetDialogue();
                    }

                var rawInfo = data.Text;

                // The text is formatted with the "_PLAYERNAME" token, the main player's name and
                // the flag false, then shown.
                dialInfo.Information = App.GameGlobals.GetInstance().GetCurrentUserData().FormatWithFlag(false ,  rawInfo , "_PLAYERNAME" ,  App.GameGlobals.GetMainPlayer().GetInfo().Name);

                var clicked = false;

                // The handler sets the local clicked flag that the wait loop checks, and returns
                // true.
                dialog.talkCondition += (ui)=>
                {
                    clicked = true;
                    return true;
                };

                var wait = data.Duration;

                // A Duration of zero or less becomes float.MaxValue, so only a click ends the
                // dialogue; Duration 3 ends after about 3 scaled seconds or on a click, whichever
                // comes first.
                if( wait <= 0 )
                {
                    wait = float.MaxValue;
                }

                while( wait > 0 &&  clicked == false )
                {
                    wait -= UnityEngine.Time.deltaTime;
                    yield return null;
                }

                // The view is released on both exits, timeout or click.
                dialog.Release();

            }
    }
}
namespace App.Cutscene.BgmPlayActions
{
    internal class PlayBgmAction:App.Cutscenes.Actions.CutsceneAction
    {
        public PlayBgmAction(App.Cutscenes.Runtime.CutsceneRunner runner ,  global::Cutscene.Action.PlayBgm.PlayBgmActionData actionData):base(runner,actionData)
        {
        }

        public override IEnumerator Run()
        {
                global::Cutscene.Action.PlayBgm.PlayBgmActionData data = this.actionData as global::Cutscene.Action.PlayBgm.PlayBgmActionData;

                // Starts the track and ends at once without waiting for playback.
                App.GameGlobals.GetInstance().GetInteractionManager().PlayBgm(data.BgmName,  1);

                yield break;
            }
    }
}
namespace App.Cutscene.BgmStopActions
{
    internal class StopBgmAction:App.Cutscenes.Actions.CutsceneAction
    {
        public StopBgmAction(App.Cutscenes.Runtime.CutsceneRunner runner ,  global::Cutscene.Action.StopBgm.StopBgmActionData actionData):base(runner,actionData)
        {
        }

        public override IEnumerator Run()
        {
                
                // Reads no action data; it starts the fade-out and finishes in the same step.
                App.GameGlobals.GetInstance().GetInteractionManager().FadeOutBgm(1);

                yield break;
            }
    }
}
namespace App.Cutscene.TimeScaleActions
{
    internal class SetTimeScaleAction:App.Cutscenes.Actions.CutsceneAction
    {
        public SetTimeScaleAction(App.Cutscenes.Runtime.CutsceneRunner runner ,  global::Cutscene.Action.WorldSpeed.WorldSpeedActionData actionData):base(runner,actionData)
        {
        }

        public override IEnumerator Run()
        {
                global::Cutscene.Action.WorldSpeed.WorldSpeedActionData data = this.actionData as global::Cutscene.Action.WorldSpeed.WorldSpeedActionData;

                // timeScale is global and stays set after this action ends: Speed 0.5 makes a
                // 1-second camera wait take about 2 real seconds, and Speed 0 keeps deltaTime at
                // zero, so timer-only waits never finish.
                UnityEngine.Time.timeScale = data.Speed;

                yield break;
            }
    }
}
namespace App.Cutscene.HideUiActions
{
    internal class HideUiAction:App.Cutscenes.Actions.CutsceneAction
    {
        public HideUiAction(App.Cutscenes.Runtime.CutsceneRunner runner ,  global::Cutscene.Action.Die.DieActionData actionData):base(runner,actionData)
        {
        }

        public override IEnumerator Run()
        {
                // Calls Die on the actor's target and completes without waiting.
                this.Actor().Target().Die();

                yield break;
            }
    }
}
