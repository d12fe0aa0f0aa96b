/*
 * Restores a skill prefab's effect prefabs and sound clips from its key/reference pairs into the
 * SkillData_Regular on the same object. RecoveryOverride maps each key to a field and loads it
 * through LoadEffect or LoadSe. Both helpers add the cache handle to m_depends, so they rely on
 * Recovery having created that list first.
 */
using System;
using System.IO;
using App.Assets;
using Handles;
using UnityEngine;

namespace x.Game.MonoBehavior
{
	public class DependencyInfo_SkillPrefab : DependencyInfo
	{
		/// <summary>
		/// Effect references are used as given under deps_effect/, without stripping a folder or
		/// extension.
		/// </summary>
		private GameObject LoadEffect(string name)
		{
			CacheHandle item;
			GameObject result = ResourceManager.GetInstance().LoadObjectOut<GameObject>("deps_effect/" + name, out item);
			this.m_depends.Add(item);
			return result;
		}

		/// <summary>
		/// Unlike LoadEffect, the sound reference is reduced to its bare file name: a reference
		/// like sfx/hit.wav loads SoundEffect/hit.
		/// </summary>
		private AudioClip LoadSe(string name)
		{
			CacheHandle item;
			AudioClip result = ResourceManager.GetInstance().LoadObjectOut<AudioClip>("SoundEffect/" + Path.GetFileNameWithoutExtension(name), out item);
			this.m_depends.Add(item);
			return result;
		}

		/// <summary>
		/// Keys either match a fixed name or start with a prefix followed by underscore-separated
		/// indices; keys matching neither are skipped.
		/// </summary>
		public override void RecoveryOverride()
		{
			SkillData_Regular component = base.GetComponent<SkillData_Regular>();
			for (int i = 0; i < this.m_keys.Count; i++)
			{
				string key = this.m_keys[i];
				string name = this.m_refs[i];
				if (key == "startEff")
				{
					component.m_startEffect.m_effect.m_effectPrefab = this.LoadEffect(name);
				}
				else if (key == "startEffSe")
				{
					component.m_startEffect.m_effect.m_sound = this.LoadSe(name);
				}
				else if (key == "chargeEff")
				{
					component.m_chargeEffect.m_effect.m_effectPrefab = this.LoadEffect(name);
				}
				else if (key == "chargeEffSe")
				{
					component.m_chargeEffect.m_effect.m_sound = this.LoadSe(name);
				}
				else if (key.StartsWith("deco_"))
				{
					string[] array = key.Split(new char[]
					{
						'_'
					});
					int num = int.Parse(array[1]);
					int num2 = int.Parse(array[2]);
					component.m_phases[num].m_decorations[num2].m_effectData.m_effectPrefab = this.LoadEffect(name);
				}
				else if (key.StartsWith("decose_"))
				{
					string[] array2 = key.Split(new char[]
					{
						'_'
					});
					int index = int.Parse(array2[1]);
					int index2 = int.Parse(array2[2]);
					component.m_phases[index].m_decorations[index2].m_effectData.m_sound = this.LoadSe(name);
				}
				else if (key.StartsWith("hitall_"))
				{
					string[] array3 = key.Split(new char[]
					{
						'_'
					});
					// The phase index is the second segment, so hitall_2 sets the hit-all effect
					// of phase 2; the other hit and sputter keys follow the same pattern.
					int num3 = int.Parse(array3[1]);
					component.m_phases[num3].m_Attack.m_hitAllEffect.m_effectData.m_effectPrefab = this.LoadEffect(name);
				}
				else if (key.StartsWith("hitallse_"))
				{
					string[] array4 = key.Split(new char[]
					{
						'_'
					});
					int index3 = int.Parse(array4[1]);
					component.m_phases[index3].m_Attack.m_hitAllEffect.m_effectData.m_sound = this.LoadSe(name);
				}
				else if (key.StartsWith("hitsingle_"))
				{
					string[] array5 = key.Split(new char[]
					{
						'_'
					});
					int num4 = int.Parse(array5[1]);
					component.m_phases[num4].m_Attack.m_hitSingleEffect.m_effectData.m_effectPrefab = this.LoadEffect(name);
				}
				else if (key.StartsWith("hitsinglese_"))
				{
					string[] array6 = key.Split(new char[]
					{
						'_'
					});
					int index4 = int.Parse(array6[1]);
					component.m_phases[index4].m_Attack.m_hitSingleEffect.m_effectData.m_sound = this.LoadSe(name);
				}
				else if (key.StartsWith("sputter_"))
				{
					string[] array7 = key.Split(new char[]
					{
						'_'
					});
					int num5 = int.Parse(array7[1]);
					component.m_phases[num5].m_Attack.m_sputterProjectile.m_effectPrefab = this.LoadEffect(name);
				}
				else if (key.StartsWith("projhit_"))
				{
					string[] array8 = key.Split(new char[]
					{
						'_'
					});
					// projhit_p_h picks entry h of phase p's projectile hit list.
					int num6 = int.Parse(array8[1]);
					int num7 = int.Parse(array8[2]);
					component.m_phases[num6].m_Attack.m_projectileHits[num7].m_effectPrefab = this.LoadEffect(name);
				}
				else if (key.StartsWith("teleportBackEff_"))
				{
					string[] array9 = key.Split(new char[]
					{
						'_'
					});
					// teleportBackEff_p_t selects teleport t of phase p's backward rush.
					// teleportBackEffSe_ is not caught here, because its prefix continues with Se
					// before the underscore.
					int num8 = int.Parse(array9[1]);
					int num9 = int.Parse(array9[2]);
					component.m_phases[num8].m_MoveBack_Rush.m_skillTeleports[num9].m_effectData.m_effectPrefab = this.LoadEffect(name);
				}
				else if (key.StartsWith("teleportBackEffSe_"))
				{
					string[] array10 = key.Split(new char[]
					{
						'_'
					});
					int index5 = int.Parse(array10[1]);
					int index6 = int.Parse(array10[2]);
					component.m_phases[index5].m_MoveBack_Rush.m_skillTeleports[index6].m_effectData.m_sound = this.LoadSe(name);
				}
				else if (key.StartsWith("teleportForwardEff_"))
				{
					string[] array11 = key.Split(new char[]
					{
						'_'
					});
					// Forward teleports use the same phase and teleport index layout as the
					// backward ones.
					int num10 = int.Parse(array11[1]);
					int num11 = int.Parse(array11[2]);
					component.m_phases[num10].m_MoveForward_Rush.m_skillTeleports[num11].m_effectData.m_effectPrefab = this.LoadEffect(name);
				}
				else if (key.StartsWith("teleportForwardEffSe_"))
				{
					string[] array12 = key.Split(new char[]
					{
						'_'
					});
					int index7 = int.Parse(array12[1]);
					int index8 = int.Parse(array12[2]);
					component.m_phases[index7].m_MoveForward_Rush.m_skillTeleports[index8].m_effectData.m_sound = this.LoadSe(name);
				}
			}
		}
	}
}
