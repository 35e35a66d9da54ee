/*
 * Generates and recycles the pieces of the course: blocks from ten prefabs, decorations and a
 * single item, placed one unit lower with each layer and pooled once they are far above the
 * player. InitBlocks clears everything and builds the first twenty layers, and AddBlock adds one
 * layer per call, deciding by chance whether to place a block, a decoration or the item. Placement
 * tries random horizontal offsets and rejects any spot whose box bounds intersect a live block or
 * decoration. Pop and push methods reapply the current MapColorMgr theme and reset alpha, which
 * FadeOutBlocks lowers while the player is dead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Falling
{
	public class MapEngine : Polo.Singleton<MapEngine>
	{
		/// <summary>
		/// Update recycles anything more than LOOK_DEPTH * 2 = 20 units above the player, and
		/// InitBlocks builds that many layers.
		/// </summary>
		protected const int LOOK_DEPTH = 10;

		/// <summary>
		/// Offsets come from the integer Random.Range, so X and Z each fall in -15..14 around the
		/// layer centre.
		/// </summary>
		protected const int BLOCK_AREA_X = 15;
		protected const int BLOCK_AREA_Z = 15;
		/// <summary>
		/// Used as the number of placement attempts per piece, not as a count of blocks per layer.
		/// </summary>
		protected const int BLOCK_DENSITY = 10;
		protected const int PREFAB_COUNT = 10;
		protected const int ITEM_INTERVAL = 50;

		protected GameObject[] prefabs = new GameObject[PREFAB_COUNT];
		protected GameObject phaseBlock;
		protected GameObject item;
		protected GameObject decoPrefab;
		/// <summary>
		/// One inactive free list per prefab index; a block keeps its BlockInfo.blockIndex so
		/// PushToPool returns it to the same list.
		/// </summary>
		protected List<GameObject>[] blockPool = new List<GameObject>[PREFAB_COUNT];
		protected List<GameObject> decoPool = new List<GameObject>();

		protected List<GameObject> blocks = new List<GameObject>();
		protected List<GameObject> decos = new List<GameObject>();

		/// <summary>
		/// Height of the last layer; AddBlock decrements it before use, so each call places its
		/// layer one unit lower.
		/// </summary>
		protected int curIdx = 0;
		/// <summary>
		/// Set by ReservePhaseBlock; the next CreateBlock places the phase block instead of a
		/// random prefab and then clears it.
		/// </summary>
		private bool isPhaseBlock = false;

		private void Start()
		{
			for (int i = 0; i < PREFAB_COUNT; ++i)
			{
				string str = string.Format("Env/obj_{0:000}", i + 1);
				this.prefabs[i] = Polo.Singleton<Polo.Resource>.Instance.Load(str) as GameObject;

				this.blockPool[i] = new List<GameObject>();
			}

			// The phase block and the item are single preloaded instances, hidden until placed,
			// and are moved rather than pooled.
			this.phaseBlock = Polo.Singleton<Polo.Resource>.Instance.LoadInstance("Env/stage") as GameObject;
			this.phaseBlock.SetActive(false);

			this.item = Polo.Singleton<Polo.Resource>.Instance.LoadInstance("Env/item") as GameObject;
			this.item.SetActive(false);

			this.decoPrefab = Polo.Singleton<Polo.Resource>.Instance.Load("Env/deco") as GameObject;

		}

		private void Update()
		{
			// Removing at i and then decrementing i keeps the following element from being
			// skipped.
			for (int i = 0; i < this.blocks.Count; ++i)
			{
				if (GameMain.Instance.CurPlayer.transform.position.y + LOOK_DEPTH * 2 <
					this.blocks[i].transform.position.y)
				{
					this.PushToPool (this.blocks[i]);
					this.blocks[i] = null;
					this.blocks.RemoveAt(i);
					--i;
				}
			}

			for (int i = 0; i < this.decos.Count; ++i)
			{
				if (GameMain.Instance.CurPlayer.transform.position.y + LOOK_DEPTH * 2 <
					this.decos[i].transform.position.y)
				{
					this.DecoPushToPool (this.decos[i]);
					this.decos[i] = null;
					this.decos.RemoveAt(i);
					--i;
				}
			}
		}

		public void InitBlocks()
		{
			this.ClearBlocks();

			// Each AddBlock decrements first, so the twenty starting layers sit at heights -8 down
			// to -27 around the origin.
			this.curIdx = -7;
			for (int i = 0; i < LOOK_DEPTH * 2; ++i)
				this.AddBlock(new Vector3(0f, 0f, 0f));

		}

		public void AddBlock(Vector3 playerPos)
		{
			{
				--curIdx;

				// The layer centre follows the player's x and z but takes its height from curIdx,
				// not from playerPos.y.
				Vector3 targetPos = new Vector3(playerPos.x, curIdx, playerPos.z);

				// Blocks grow likelier the deeper the layer: Random.Range(0, 100) returns 0..99,
				// so with beyond = 8 a block appears 9 times in 100, and from 99 down every layer
				// gets one.
				int beyond = Mathf.Abs (curIdx);

				if (beyond >= 100 || Random.Range (0, 100) <= beyond)
				{
					CreateBlock(targetPos);
				}

				// A decoration is tried on about one layer in five, independent of the block roll.
				if (Random.Range(0, 5) == 0)
					this.CreateDeco(targetPos);

				// The item is tried on about one layer in 75, and is moved only if its current
				// height is more than ITEM_INTERVAL from playerPos.y.
				if (Random.Range(0, 75) == 0)
				{
					if (Mathf.Abs(item.transform.position.y - playerPos.y) > ITEM_INTERVAL)
					{
						this.CreateItem (targetPos);
					}
				}

			}
		}

		public void ClearBlocks()
		{
			// 생성한 블럭 전부 초기화
			for (int i = 0; i < this.blocks.Count; ++i)
			{
				this.PushToPool (this.blocks[i]);
				this.blocks[i] = null;
			}
			this.blocks.Clear();

			for (int i = 0; i < this.decos.Count; ++i)
			{
				this.DecoPushToPool (this.decos[i]);
				this.decos[i] = null;
			}
			this.decos.Clear();

			// The item is only hidden, not pooled, so CreateItem reuses the same object.
			this.item.SetActive (false);
		}

		public void ReservePhaseBlock()
		{
			this.isPhaseBlock = true;
		}

		public GameObject PopFromPool(int prefabIdx)
		{
			// Renderers whose name contains "_t" take the theme's block colour; all others get
			// this fixed grey.
			Color color = Polo.Util.ToColor (193, 193, 193, 255);
			GameObject obj = null;

			if (this.blockPool[prefabIdx].Count < 1)
			{
				// A fresh instance gets a BlockInfo recording its prefab index, which PushToPool
				// needs in order to pick its list.
				obj = (GameObject)Object.Instantiate (this.prefabs[prefabIdx], Vector3.zero, Quaternion.identity);

				BlockInfo bi = obj.AddComponent<BlockInfo> ();
				bi.blockIndex = prefabIdx;

				MeshRenderer[] mrs = obj.GetComponentsInChildren<MeshRenderer> ();
				for (int i = 0; i < mrs.Length; ++i)
				{
					for (int j = 0; j < mrs[i].materials.Length; ++j)
					{
						mrs[i].materials[j].shader = GameMain.Instance.charNormal;
						mrs[i].materials[j].mainTexture = MapColorMgr.Instance.CurMapTexture;
						if (mrs[i].name.Contains ("_t"))
						{
							mrs[i].materials[j].color = MapColorMgr.Instance.CurBlockColor;
						}
						else
						{
							mrs[i].materials[j].color = color;
						}
					}
				}

				return obj;
			}

			// Pooled objects are reactivated and recoloured, so blocks reused after a theme change
			// take the new theme.
			obj = this.blockPool[prefabIdx][0];
			this.blockPool[prefabIdx].RemoveAt(0);

			obj.SetActive(true);
			var renderers = obj.GetComponentsInChildren<MeshRenderer>();
			for (int i = 0; i < renderers.Length; ++i)
			{
				for (int j = 0; j < renderers[i].materials.Length; ++j)
				{
					// Resetting the shader undoes the transparent shader FadeOutBlocks may have
					// set.
					renderers[i].materials[j].shader = GameMain.Instance.charNormal;
					renderers[i].materials[j].mainTexture = MapColorMgr.Instance.CurMapTexture;
					if (renderers[i].name.Contains ("_t"))
					{
						renderers[i].materials[j].color = MapColorMgr.Instance.CurBlockColor;
					}
					else
					{
						renderers[i].materials[j].color = color;
					}
				}
			}

			return obj;
		}

		public void PushToPool (GameObject obj)
		{
			BlockInfo bi = obj.GetComponent<BlockInfo>();

			var renderers = obj.GetComponentsInChildren<MeshRenderer>();
			for (int i = 0; i < renderers.Length; ++i)
			{
				for (int j = 0; j < renderers[i].materials.Length; ++j)
				{
					// Alpha is set back to 1 so a piece faded out during death looks opaque when
					// reused.
					Color c = renderers[i].materials[j].color;
					c.a = 1f;
					renderers[i].materials[j].color = c;
				}
			}

			// The phase block is hidden here and never joins a pool; it returns before bi is used.
			if (obj == this.phaseBlock)
			{
				this.phaseBlock.SetActive (false);
				return;
			}

			obj.SetActive(false);
			this.blockPool[bi.blockIndex].Add(obj);
		}

		public GameObject DecoPopFromPool()
		{
			// Unlike blocks, every decoration renderer takes the theme's block colour.
			Color color = Polo.Util.ToColor (193, 193, 193, 255);
			GameObject obj = null;

			if (this.decoPool.Count < 1)
			{
				obj = GameObject.Instantiate (this.decoPrefab);
				MeshRenderer[] mrs = obj.GetComponentsInChildren<MeshRenderer> ();
				for (int i = 0; i < mrs.Length; ++i)
				{
					for (int j = 0; j < mrs[i].materials.Length; ++j)
					{
						mrs[i].materials[j].shader = GameMain.Instance.charNormal;
						mrs[i].materials[j].color = MapColorMgr.Instance.CurBlockColor;
						mrs[i].materials[j].mainTexture = MapColorMgr.Instance.CurMapTexture;
					}
				}


				return obj;
			}

			obj = this.decoPool[0];
			this.decoPool.RemoveAt(0);

			obj.SetActive(true);
			var renderers = obj.GetComponentsInChildren<MeshRenderer>();
			for (int i = 0; i < renderers.Length; ++i)
			{
				for (int j = 0; j < renderers[i].materials.Length; ++j)
				{
					renderers[i].materials[j].shader = GameMain.Instance.charNormal;
					renderers[i].materials[j].color = MapColorMgr.Instance.CurBlockColor;
					renderers[i].materials[j].mainTexture = MapColorMgr.Instance.CurMapTexture;
				}
			}

			return obj;
		}

		public void DecoPushToPool (GameObject obj)
		{
			var renderers = obj.GetComponentsInChildren<MeshRenderer>();
			for (int i = 0; i < renderers.Length; ++i)
			{
				for (int j = 0; j < renderers[i].materials.Length; ++j)
				{
					Color c = renderers[i].materials[j].color;
					c.a = 1f;
					renderers[i].materials[j].color = c;
				}
			}

			obj.SetActive(false);
			this.decoPool.Add(obj);
		}

		protected void CreateBlock(Vector3 centerPos)
		{
			// The phase block gets no sideways offset: it starts at the layer centre and drops one
			// unit per overlap with a live block until it fits, and decorations are not checked.
			if (this.isPhaseBlock)
			{
				this.phaseBlock.SetActive (true);
				this.phaseBlock.transform.position = centerPos;
				this.phaseBlock.transform.rotation = Quaternion.identity;
				Transform phaseBlockDummy = Polo.Util.FindChild (this.phaseBlock.transform, "PhaseChangeDummy");
				// The child dummy's collider is enabled and left on; only the root box collider is
				// switched off once the block is placed.
				phaseBlockDummy.GetComponent<BoxCollider>().enabled = true;

				BoxCollider ourBc = this.phaseBlock.GetComponent<BoxCollider>();
				ourBc.enabled = true;

				bool isCollision = true;

				while (true)
				{
					isCollision = false;

					for (int i = 0; i < this.blocks.Count; ++i)
					{
						// Each stored box collider is enabled only while its bounds are compared,
						// then disabled again on both outcomes.
						BoxCollider blockBc = this.blocks[i].GetComponent<BoxCollider>();
						blockBc.enabled = true;

						if (ourBc.bounds.Intersects(blockBc.bounds))
						{
							blockBc.enabled = false;
							isCollision = true;
							break;
						}
						blockBc.enabled = false;
					}

					if (isCollision)
					{
						ourBc.transform.position = this.phaseBlock.transform.position = this.phaseBlock.transform.position - Vector3.up;
					}
					else
					{
						ourBc.enabled = false;

						MeshCollider[] mcs = this.phaseBlock.GetComponentsInChildren<MeshCollider> ();
						for (int i = 0; i < mcs.Length; ++i)
						{
							if (!mcs[i].enabled)
								continue;
							// Enabled mesh colliders are tagged Exploder when a piece is accepted,
							// as for normal blocks and decorations.
							mcs[i].transform.tag = Tags.Exploder.ToString ();
						}

						this.blocks.Add(this.phaseBlock);
						break;
					}
				}
				this.isPhaseBlock = false;
				return;
			}

			// A normal block picks a random prefab, then tries up to BLOCK_DENSITY random offsets
			// at the layer's height.
			int rand = Random.Range (0, PREFAB_COUNT);
			GameObject obj = this.PopFromPool(rand);

			obj.transform.position = centerPos;
			obj.transform.rotation = Quaternion.identity;
			BoxCollider bc = obj.GetComponent<BoxCollider>();
			bc.enabled = true;

			for (int i = 0; i < BLOCK_DENSITY; ++i)
			{
				bool isCollision = false;

				bc.transform.position = obj.transform.position = centerPos + new Vector3(Random.Range(-BLOCK_AREA_X, BLOCK_AREA_X), 0f,  Random.Range(-BLOCK_AREA_Z, BLOCK_AREA_Z));

				for (int j = 0; j < this.blocks.Count; ++j)
				{
					BoxCollider blockBc = this.blocks[j].GetComponent<BoxCollider>();
					blockBc.enabled = true;

					if (bc.bounds.Intersects(blockBc.bounds))
					{
						blockBc.enabled = false;
						isCollision = true;
						break;
					}
					blockBc.enabled = false;
				}

				for (int j = 0; j < this.decos.Count; ++j)
				{
					BoxCollider deco_bc = this.decos[j].GetComponent<BoxCollider>();
					deco_bc.enabled = true;

					if (bc.bounds.Intersects(deco_bc.bounds))
					{
						deco_bc.enabled = false;
						isCollision = true;
						break;
					}
					deco_bc.enabled = false;
				}

				if (!isCollision)
				{
					bc.enabled = false;

					MeshCollider[] mcs = obj.GetComponentsInChildren<MeshCollider> ();
					for (int j = 0; j < mcs.Length; ++j)
					{
						if (!mcs[j].enabled)
							continue;
						mcs[j].transform.tag = Tags.Exploder.ToString ();
					}

					this.blocks.Add(obj);
					break;
				}

				// After the tenth failed spot the block goes back to its pool, and the layer has
				// no block.
				if (i == BLOCK_DENSITY - 1)
				{
					this.PushToPool(obj);
					break;
				}
			}
		}
		public void FadeOutBlocks()
		{
			StartCoroutine(_FadeOutBlocks());
		}

		bool isFadeOutBlocks = false;
		/// <summary>
		/// Runs only one at a time; a second call ends at once while the flag is set.
		/// </summary>
		IEnumerator _FadeOutBlocks()
		{
			if (this.isFadeOutBlocks)
				yield break;
			this.isFadeOutBlocks = true;

			float alpha = 1f;
			// Loops once per frame while the player is dead, and clears the flag when that ends.
			while (GameMain.Instance.CurSurfing.IsDeath)
			{

				for (int i = 0; i < this.blocks.Count; ++i)
				{
					MeshRenderer[] rs = this.blocks[i].GetComponentsInChildren<MeshRenderer>();
					for (int j = 0; j < rs.Length; ++j)
					{
						for (int k = 0; k < rs[j].materials.Length; ++k)
						{
							// Every block and decoration switches to the transparent shader each
							// frame; the pop methods restore charNormal on reuse.
							rs[j].materials[k].shader = GameMain.Instance.mapTrans;
							Color c = rs[j].materials[k].color;
							c.a = alpha;
							rs[j].materials[k].color = c;
						}
					}
				}

				for (int i = 0; i < this.decos.Count; ++i)
				{
					MeshRenderer[] rs = this.decos[i].GetComponentsInChildren<MeshRenderer>();
					for (int j = 0; j < rs.Length; ++j)
					{
						for (int k = 0; k < rs[j].materials.Length; ++k)
						{
							rs[j].materials[k].shader = GameMain.Instance.mapTrans;
							Color c = rs[j].materials[k].color;
							c.a = alpha;
							rs[j].materials[k].color = c;
						}
					}

				}
				yield return 0;

				// Alpha drops by 0.25 per second to a floor of 0.2, so starting from 1 it reaches
				// the floor after 3.2 seconds.
				alpha -= Time.deltaTime * 0.25f;
				if (alpha < 0.2f)
					alpha = 0.2f;
			}

			this.isFadeOutBlocks = false;
		}


		protected void CreateDeco(Vector3 centerPos)
		{
			// Uses the same placement loop as CreateBlock, but a failure after ten tries returns
			// the decoration to its own pool.
			GameObject obj = this.DecoPopFromPool();

			obj.transform.position = centerPos;
			BoxCollider bc = obj.GetComponent<BoxCollider>();
			bc.enabled = true;


			for (int i = 0; i < BLOCK_DENSITY; ++i)
			{
				bool isCollision = false;

				bc.transform.position = obj.transform.position = centerPos + new Vector3(Random.Range(-BLOCK_AREA_X, BLOCK_AREA_X), 0f,  Random.Range(-BLOCK_AREA_Z, BLOCK_AREA_Z));

				for (int j = 0; j < this.blocks.Count; ++j)
				{
					BoxCollider blockBc = this.blocks[j].GetComponent<BoxCollider>();
					blockBc.enabled = true;

					if (bc.bounds.Intersects(blockBc.bounds))
					{
						blockBc.enabled = false;
						isCollision = true;
						break;
					}
					blockBc.enabled = false;
				}

				for (int j = 0; j < this.decos.Count; ++j)
				{
					BoxCollider deco_bc = this.decos[j].GetComponent<BoxCollider>();
					deco_bc.enabled = true;

					if (bc.bounds.Intersects(deco_bc.bounds))
					{
						deco_bc.enabled = false;
						isCollision = true;
						break;
					}
					deco_bc.enabled = false;
				}

				if (!isCollision)
				{
					bc.enabled = false;

					MeshCollider[] mcs = obj.GetComponentsInChildren<MeshCollider> ();
					for (int j = 0; j < mcs.Length; ++j)
					{
						if (!mcs[j].enabled)
							continue;
						mcs[j].transform.tag = Tags.Exploder.ToString ();
					}

					this.decos.Add(obj);


					break;
				}

				if (i == BLOCK_DENSITY - 1)
				{
					this.DecoPushToPool(obj);
					break;
				}
			}
		}

		protected void CreateItem(Vector3 centerPos)
		{
			this.item.SetActive(true);
			this.item.transform.position = centerPos;
			BoxCollider item_bc = this.item.GetComponent<BoxCollider>();
			item_bc.enabled = true;


			for (int i = 0; i < BLOCK_DENSITY; ++i)
			{
				bool isCollision = false;

				// The item stays close to the layer centre, with offsets of -3..2 on X and Z.
				item_bc.transform.position = item.transform.position = centerPos + new Vector3(Random.Range(-3, 3), 0f,  Random.Range(-3, 3));

				for (int j = 0; j < this.blocks.Count; ++j)
				{
					BoxCollider blockBc = this.blocks[j].GetComponent<BoxCollider>();
					blockBc.enabled = true;

					if (item_bc.bounds.Intersects(blockBc.bounds))
					{
						blockBc.enabled = false;
						isCollision = true;
						break;
					}
					blockBc.enabled = false;
				}

				for (int j = 0; j < this.decos.Count; ++j)
				{
					BoxCollider deco_bc = this.decos[j].GetComponent<BoxCollider>();
					deco_bc.enabled = true;

					if (item_bc.bounds.Intersects(deco_bc.bounds))
					{
						deco_bc.enabled = false;
						isCollision = true;
						break;
					}
					deco_bc.enabled = false;
				}

				if (!isCollision)
					break;

				if (i == BLOCK_DENSITY - 1)
				{
					// If no spot is free the item is hidden, left at the last position tried.
					this.item.SetActive(false);
					break;
				}
			}
		}
	}

}
