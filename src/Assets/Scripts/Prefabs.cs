/*
 * Holds prefab and asset references assigned in the inspector and exposes them through static
 * properties, so other code needs no scene reference. Awake registers the instance and OnDestroy
 * clears it. While no instance is registered, the guarded properties return null. Several assets
 * are read by index elsewhere, such as fertelizerEffect entries 4 to 6.
 */
using UnityEngine;

public class Prefabs : MonoBehaviour
{
	/// <summary>
	/// The registered instance. The last one to run Awake replaces any earlier one, and OnDestroy
	/// on any instance sets it to null.
	/// </summary>
	private static Prefabs _this;

	public BasePlant[] _plantPrefabs;

	public Fertilizer _fertilizerPrefab;

	public BaseEnemy[] _enemyPrefabs;

	public GoodPilotBase[] _goodPilotBase;

	public DefaultBoss[] _bossPrefabs;

	public Parachute[] _aeroPrafab;

	public Material _mat;

	public Shader _burnShader;

	public Texture _burnTexture;

	public Material _matLine;

	public Boom[] _boom;

	public GameObject _freeze;

	public GameObject _slow;

	/// <summary>
	/// Effect prefabs read by index. Shown uses are 4 for the super pumpkin blast, 5 when a plate
	/// dies and 6 when a plate lands.
	/// </summary>
	public GameObject[] _fertelizerEffect;

	public ParticleEmitter _burnFX;

	public Frog _frog;

	public ComicsText _comicsTextPrefab;

	public Material _bubleMaterial;

	public Material _textMaterial;

	public BubleText[] _bubleTexts;

	public PointText _pointText;

	/// <summary>
	/// Each static accessor reads the matching serialized field of the registered instance.
	/// </summary>
	public static BasePlant[] plantPrefabs
	{
		get
		{
			return _this == null ? null : _this._plantPrefabs;
		}
	}

	public static Fertilizer fertilizerPrefab
	{
		get
		{
			return _this == null ? null : _this._fertilizerPrefab;
		}
	}

	public static BaseEnemy[] enemyPrefabs
	{
		get
		{
			return _this == null ? null : _this._enemyPrefabs;
		}
	}

	public static GoodPilotBase[] goodPilotBase
	{
		get
		{
			return _this == null ? null : _this._goodPilotBase;
		}
	}

	public static DefaultBoss[] bossPrefabs
	{
		get
		{
			return _this == null ? null : _this._bossPrefabs;
		}
	}

	public static Parachute[] aeroPrafab
	{
		get
		{
			return _this == null ? null : _this._aeroPrafab;
		}
	}

	public static Material mat
	{
		get
		{
			return _this == null ? null : _this._mat;
		}
	}

	public static Shader burnShader
	{
		get
		{
			return _this == null ? null : _this._burnShader;
		}
	}

	public static Texture burnTexture
	{
		get
		{
			return _this == null ? null : _this._burnTexture;
		}
	}

	public static Material matLine
	{
		get
		{
			return _this._matLine;
		}
	}

	public static Boom[] boom
	{
		get
		{
			return _this == null ? null : _this._boom;
		}
	}

	public static GameObject freeze
	{
		get
		{
			return _this == null ? null : _this._freeze;
		}
	}

	public static GameObject slow
	{
		get
		{
			return _this == null ? null : _this._slow;
		}
	}

	public static GameObject[] fertelizerEffect
	{
		get
		{
			return _this == null ? null : _this._fertelizerEffect;
		}
	}

	public static ParticleEmitter burnFX
	{
		get
		{
			return _this == null ? null : _this._burnFX;
		}
	}

	public static Frog frog
	{
		get
		{
			return _this == null ? null : _this._frog;
		}
	}

	public static ComicsText comicsTextPrefab
	{
		get
		{
			return _this == null ? null : _this._comicsTextPrefab;
		}
	}

	public static Material bubleMaterial
	{
		get
		{
			return _this == null ? null : _this._bubleMaterial;
		}
	}

	public static Material textMaterial
	{
		get
		{
			return _this == null ? null : _this._textMaterial;
		}
	}

	public static BubleText[] bubleTexts
	{
		get
		{
			return _this == null ? null : _this._bubleTexts;
		}
	}

	public static PointText pointText
	{
		get
		{
			return _this == null ? null : _this._pointText;
		}
	}

	/// <summary>
	/// Registers this instance so the static accessors can reach its fields.
	/// </summary>
	public void Awake()
	{
		_this = this;
	}

	/// <summary>
	/// After this, the guarded accessors return null until another instance runs Awake.
	/// </summary>
	public void OnDestroy()
	{
		_this = null;
	}
}
