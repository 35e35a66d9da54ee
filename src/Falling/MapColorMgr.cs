/*
 * Keeps one of ten colour themes for the falling map, each a block tint, a fog colour and a block
 * texture held in three arrays indexed by ColorTable. Awake fills every slot once on the surviving
 * singleton and then resets to GREEN; IncreaseColorLevel steps through the themes in enum order
 * and wraps back to the start. Both setters push the fog colour to RenderSettings and to the main
 * camera's background. The Cur* getters are read whenever map pieces leave the engine's pools, so
 * a theme change reaches only pieces coloured after it.
 */
using UnityEngine;

namespace Falling
{
	public class MapColorMgr : Polo.Singleton<MapColorMgr>
	{
		public enum ColorTable
		{
			GREEN,
			BROWN,
			RED,
			BLUE,
			DARKPURPLE,
			YELLOW,
			PURPLE,
			GRAY,
			ORANGE,
			DARKBROWN,
			/// <summary>
			/// COLOR_MAX is not a colour; it sizes the three arrays and marks the point where
			/// IncreaseColorLevel wraps.
			/// </summary>
			COLOR_MAX
		}

		/* Member For Getter/Setter */
		public ColorTable CurColor { get; protected set; }
		/// <summary>
		/// These getters index the arrays by CurColor, so they rely on Awake having filled every
		/// slot first.
		/// </summary>
		public Color CurBlockColor { get { return this.blockTable[(int)this.CurColor]; } }
		public Color CurFogColor { get { return this.fogTable[(int)this.CurColor]; } }
		public Texture CurMapTexture { get { return this.txBlock[(int)this.CurColor]; } }

		/* Member For Field */
		protected Color[] blockTable = new Color[(int)ColorTable.COLOR_MAX];
		protected Color[] fogTable = new Color[(int)ColorTable.COLOR_MAX];
		protected Texture[] txBlock = new Texture[(int)ColorTable.COLOR_MAX];


		protected override void Awake ()
		{
			base.Awake ();

			// A duplicate instance stops here, so the tables are loaded and the fog is set only
			// once.
			if(instance_ != this)
				return;

			// All ten themes are filled below in an order different from the enum; only the index
			// cast ties each row to its colour.
			this.blockTable[(int)ColorTable.GREEN] = Polo.Util.ToColor(32, 170, 32, 255);
			this.fogTable[(int)ColorTable.GREEN] = Polo.Util.ToColor(150, 195, 150, 255);
			this.txBlock[(int)ColorTable.GREEN] = Polo.Resource.Instance.Load<Texture> ("Env/map_g");

			this.blockTable[(int)ColorTable.RED] = Polo.Util.ToColor(170, 32, 32, 255);
			this.fogTable[(int)ColorTable.RED] = Polo.Util.ToColor(195, 150, 150, 255);
			this.txBlock[(int)ColorTable.RED] = Polo.Resource.Instance.Load<Texture> ("Env/map_r");

			this.blockTable[(int)ColorTable.BLUE] = Polo.Util.ToColor(32, 32, 170, 255);
			this.fogTable[(int)ColorTable.BLUE] = Polo.Util.ToColor(150, 150, 195, 255);
			this.txBlock[(int)ColorTable.BLUE] = Polo.Resource.Instance.Load<Texture> ("Env/map_b");

			this.blockTable[(int)ColorTable.YELLOW] = Polo.Util.ToColor(170, 170, 32, 255);
			this.fogTable[(int)ColorTable.YELLOW] = Polo.Util.ToColor(195, 195, 150, 255);
			this.txBlock[(int)ColorTable.YELLOW] = Polo.Resource.Instance.Load<Texture> ("Env/map_y");

			this.blockTable[(int)ColorTable.PURPLE] = Polo.Util.ToColor(170, 32, 170, 255);
			this.fogTable[(int)ColorTable.PURPLE] = Polo.Util.ToColor(195, 150, 195, 255);
			this.txBlock[(int)ColorTable.PURPLE] = Polo.Resource.Instance.Load<Texture> ("Env/map_p");

			this.blockTable[(int)ColorTable.GRAY] = Polo.Util.ToColor(170, 170, 170, 255);
			this.fogTable[(int)ColorTable.GRAY] = Polo.Util.ToColor(195, 195, 195, 255);
			this.txBlock[(int)ColorTable.GRAY] = Polo.Resource.Instance.Load<Texture> ("Env/map_gr");

			this.blockTable[(int)ColorTable.ORANGE] = Polo.Util.ToColor(250, 170, 32, 255);
			this.fogTable[(int)ColorTable.ORANGE] = Polo.Util.ToColor(250, 120, 50, 255);
			this.txBlock[(int)ColorTable.ORANGE] = Polo.Resource.Instance.Load<Texture> ("Env/map_rb");

			this.blockTable[(int)ColorTable.BROWN] = Polo.Util.ToColor(146, 139, 111, 255);
			this.fogTable[(int)ColorTable.BROWN] = Polo.Util.ToColor(146, 139, 111, 255);
			this.txBlock[(int)ColorTable.BROWN] = Polo.Resource.Instance.Load<Texture> ("Env/map_br");

			this.blockTable[(int)ColorTable.DARKBROWN] = Polo.Util.ToColor(129, 129, 107, 255);
			this.fogTable[(int)ColorTable.DARKBROWN] = Polo.Util.ToColor(129, 129, 107, 255);
			this.txBlock[(int)ColorTable.DARKBROWN] = Polo.Resource.Instance.Load<Texture> ("Env/map_dg");

			this.blockTable[(int)ColorTable.DARKPURPLE] = Polo.Util.ToColor(101, 67, 101, 255);
			this.fogTable[(int)ColorTable.DARKPURPLE] = Polo.Util.ToColor(101, 67, 101, 255);
			this.txBlock[(int)ColorTable.DARKPURPLE] = Polo.Resource.Instance.Load<Texture> ("Env/map_pp");

			// Resetting at the end applies GREEN's fog and background colours once the tables
			// exist.
			this.ResetColorLevel();
		}

		public void IncreaseColorLevel()
		{
			// Example: from DARKBROWN (9), temp becomes 10, which equals COLOR_MAX, so the level
			// wraps to GREEN (0).
			int temp = (int)this.CurColor + 1;
			if ((int)ColorTable.COLOR_MAX <= temp)
			{
				temp = (int)ColorTable.GREEN;
			}
			this.CurColor = (ColorTable)temp;

			RenderSettings.fogColor = this.CurFogColor;
			Polo.Singleton<Polo.Camera>.Instance.Main.backgroundColor = this.CurFogColor;
		}

		public void ResetColorLevel()
		{
			this.CurColor = ColorTable.GREEN;

			RenderSettings.fogColor = this.CurFogColor;
			Polo.Singleton<Polo.Camera>.Instance.Main.backgroundColor = this.CurFogColor;
		}
	}



}
