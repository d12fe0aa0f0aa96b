/*
 * Reloads an actor's assets from its key/reference pairs and tracks their cache handles.
 * RecoveryOverride, run from Recovery, fetches the mesh, avatar and material_n entries. It applies
 * them to the first SkinnedMeshRenderer in the tree and to the Animator. RecoveryActor then fills
 * the ActorConfig's normal skill and animation clip arrays, loading only the groups an
 * ActorConfigInitInfo asks for. OnDestroy disposes any handles still in m_depends after the base
 * cleanup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using App.Assets;
using Handles;
using UnityEngine;

namespace x.Game.MonoBehavior
{
	public class DependencyInfo_ActorConfig : DependencyInfo
	{
		public HashSet<AnimationClip> m_anims;

		public Avatar Avatar
		{
			get;
			private set;
		}

		public Mesh Mesh
		{
			get;
			private set;
		}

		public Material[] Materials
		{
			get;
			private set;
		}

		protected override void Awake()
		{
			base.Awake();
		}

		/// <summary>
		/// Each pair's key decides the target: normalSkill loads a SkillPrefabs asset, and keys
		/// shaped like animMove_2 load a CharacterPrefabs/anims clip into slot 2 of the matching
		/// array; any other key is ignored.
		/// </summary>
		public void RecoveryActor(ActorConfigInitInfo acii)
		{
			// Lets RecoveryActor add handles even when Recovery has not created the list.
			if (this.m_depends == null)
			{
				this.m_depends = new List<CacheHandle>();
			}
			ActorConfig component = base.gameObject.GetComponent<ActorConfig>();
			for (int i = 0; i < this.m_keys.Count; i++)
			{
				string key = this.m_keys[i];
				string value = this.m_refs[i];
				if (acii.m_needNormalSkill && key == "normalSkill")
				{
					string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(value);
					string path = "SkillPrefabs/" + fileNameWithoutExtension;
					CacheHandle skillHandle;
					component.m_normalSkill = (ResourceManager.GetInstance().LoadObjectOut(path, typeof(SkillData_Regular), out skillHandle) as SkillData_Regular);
				}
				else
				{
					string[] array = key.Split(new char[]
					{
						'_'
					});
					// Only the part before the first underscore picks the group; the part after it
					// is parsed as the clip index further down.
					if (array[0].StartsWith("anim"))
					{
						AnimationClip[] clips = null;
						string animKey = array[0];
						// clips stays null for an unknown group or when the init info's flag for
						// it is off, which skips loading for that pair.
						switch (animKey)
						{
						case "animFidle":
							if (!acii.m_needFidle)
							{
								break;
							}
							clips = component.m_anims.m_fidle;
							break;
						case "animIdle":
							if (!acii.m_needIdle)
							{
								break;
							}
							clips = component.m_anims.m_idle;
							break;
						case "animMove":
							if (!acii.m_needMove)
							{
								break;
							}
							clips = component.m_anims.m_move;
							break;
						case "animDie":
							if (!acii.m_needDie)
							{
								break;
							}
							clips = component.m_anims.m_die;
							break;
						case "animHit":
							if (!acii.m_needHit)
							{
								break;
							}
							clips = component.m_anims.m_hit;
							break;
						case "animStun":
							if (!acii.m_needStun)
							{
								break;
							}
							clips = component.m_anims.m_stun;
							break;
						case "animRush":
							if (!acii.m_needRush)
							{
								break;
							}
							clips = component.m_anims.m_rush;
							break;
						case "animCharge":
							if (!acii.m_needCharge)
							{
								break;
							}
							clips = component.m_anims.m_charge;
							break;
						case "animDefence":
							if (!acii.m_needDefence)
							{
								break;
							}
							clips = component.m_anims.m_defence;
							break;
						case "animSkill":
							if (acii.m_needSkill == null)
							{
								break;
							}
							clips = component.m_anims.m_skill;
							break;
						case "animFreeze":
							if (!acii.m_needFreeze)
							{
								break;
							}
							clips = component.m_anims.m_freeze;
							break;
						case "animRides":
							if (!acii.m_needRides)
							{
								break;
							}
							clips = component.m_anims.m_rides;
							break;
						case "animRideIdles":
							if (acii.m_needRideIdles)
							{
								clips = component.m_anims.m_rideIdles;
							}
							break;
						}
						if (clips != null)
						{
							int num = int.Parse(array[1]);
							string fileNameWithoutExtension2 = Path.GetFileNameWithoutExtension(value);
							string path2 = "CharacterPrefabs/anims/" + fileNameWithoutExtension2;
							// A reference comparison tells the skill array apart from the others,
							// since skill clips need the extra per-skill filter.
							if (clips == component.m_anims.m_skill)
							{
								int[] needSkill = acii.m_needSkill;
								for (int j = 0; j < needSkill.Length; j++)
								{
									int skill = needSkill[j];
									// Loads the clip only when some listed skill number minus one
									// equals the index: with m_needSkill {1, 3}, indices 0 and 2
									// load and index 1 is skipped.
									if (num == skill - 1)
									{
										CacheHandle skillAnimHandle;
										AnimationClip animationClip = ResourceManager.GetInstance().LoadObjectOut(path2, typeof(AnimationClip), out skillAnimHandle) as AnimationClip;
										// The duplicated handle is what m_depends keeps and
										// OnDestroy disposes.
										this.m_depends.Add(skillAnimHandle.Duplicate());
										clips[num] = animationClip;
										break;
									}
								}
							}
							else
							{
								CacheHandle animHandle;
								AnimationClip animationClip2 = ResourceManager.GetInstance().LoadObjectOut(path2, typeof(AnimationClip), out animHandle) as AnimationClip;
								this.m_depends.Add(animHandle.Duplicate());
								clips[num] = animationClip2;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// In prefab mode the base call has already disposed and emptied m_depends. This loop
		/// therefore only acts for instances never marked as prefabs, such as handles that
		/// RecoveryActor added without Recovery.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (this.m_depends != null)
			{
				foreach (CacheHandle current in this.m_depends)
				{
					if (current != null)
					{
						current.Dispose();
					}
				}
				this.m_depends.Clear();
			}
		}

		public override void RecoveryOverride()
		{
			SkinnedMeshRenderer componentInTree = DependencyInfo.GetComponentInTree<SkinnedMeshRenderer>(base.gameObject);
			Animator component = base.gameObject.GetComponent<Animator>();
			base.gameObject.GetComponent<ActorConfig>();
			Material[] array = null;
			if (componentInTree != null)
			{
				// Materials are edited in this array by index and only reach the renderer when it
				// is assigned back after the loop.
				array = componentInTree.sharedMaterials;
			}
			for (int i = 0; i < this.m_keys.Count; i++)
			{
				string key = this.m_keys[i];
				string value = this.m_refs[i];
				if (key == "mesh")
				{
					string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(value);
					string path = "CharacterPrefabs/meshes/" + fileNameWithoutExtension;
					CacheHandle meshHandle;
					Mesh mesh = ResourceManager.GetInstance().LoadObjectOut(path, typeof(Mesh), out meshHandle) as Mesh;
					this.m_depends.Add(meshHandle);
					componentInTree.sharedMesh = mesh;
				}
				else if (key == "avatar")
				{
					// An empty avatar reference leaves the Animator's avatar unchanged.
					if (!string.IsNullOrEmpty(value))
					{
						string fileNameWithoutExtension2 = Path.GetFileNameWithoutExtension(value);
						string path2 = "CharacterPrefabs/avatars/" + fileNameWithoutExtension2;
						CacheHandle avatarHandle;
						Avatar avatar = ResourceManager.GetInstance().LoadObjectOut(path2, typeof(Avatar), out avatarHandle) as Avatar;
						this.m_depends.Add(avatarHandle);
						component.avatar = avatar;
					}
				}
				else
				{
					string[] array2 = key.Split(new char[]
					{
						'_'
					});
					if (array2[0] == "material")
					{
						// A key like material_1 replaces slot 1 of the shared materials array.
						int num = int.Parse(array2[1]);
						string fileNameWithoutExtension3 = Path.GetFileNameWithoutExtension(value);
						string path3 = "CharacterPrefabs/materials/" + fileNameWithoutExtension3;
						CacheHandle materialHandle;
						Material material = ResourceManager.GetInstance().LoadObjectOut(path3, typeof(Material), out materialHandle) as Material;
						this.m_depends.Add(materialHandle);
						array[num] = material;
					}
				}
			}
			if (componentInTree != null)
			{
				componentInTree.sharedMaterials = array;
			}
		}
	}
}
