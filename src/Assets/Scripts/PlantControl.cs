/*
 * Owns up to three player plants in fixed slots at rows 2, 4 and 6 and turns pointer and
 * number-key input into selecting, aiming and shooting them. StartLevel builds the plants and two
 * fertilizers; Update then drops each plant in from above, highest slot first, before calling
 * GameLogic.StartLevel. During play Update slides the selection arrow, runs the earthquake rock
 * shower (key 4 or a phone jolt), the bomb sweep started by Annihilation, and the stone effect
 * started by Quake that blocks shooting. _time and _newActivePlant are shared between the intro
 * and selection handling.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using Random = UnityEngine.Random;

public class PlantControl : MonoBehaviour {
	
	/// <summary>
	/// One slot per plant, null where the level has none; slot i sits at row 2i+2.
	/// </summary>
	BasePlant[] _plants = new BasePlant[3];
	Vector3 _offset = Vector3.zero;
	/// <summary>
	/// Rocks still to drop in the current shower; -1 means none running.
	/// </summary>
	int _earthquakeCount = -1;
	float _earthquakeTime;
	bool _spenButton;
	
	public AudioClip[] sounds;
	
	public void RemoveAll()
	{
		foreach(Transform child in transform)
			Destroy(child.gameObject);
	}
	
	const float accelerometerUpdateInterval = 1.0f / 15.0f;
	const float lowPassKernelWidthInSeconds = 1.0f;
	
	/// <summary>
	/// About 0.067: each frame moves the smoothed acceleration 1/15 of the way toward the current
	/// reading.
	/// </summary>
	float lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
	Vector3 lowPassValue = Vector3.zero;
	Vector3 acceleration;
	
	float _annihilationTime;
	/// <summary>
	/// -1 means no bomb sweep running, which CanAnnihilation checks.
	/// </summary>
	int _annihilationWave = -1;
	int _annihilationCount = -1;
	
	public Transform arrow;
	public GameObject noCursor;
	Vector3 _startArrowPosition = Vector3.zero;
	/// <summary>
	/// Selected slot, -1 when none.
	/// </summary>
	int _activePlant = -1;
	/// <summary>
	/// 3 as the intro starts, then the slot dropping in; during play, the slot picked by a press,
	/// which makes the matching release only select instead of shooting; -1 otherwise.
	/// </summary>
	int _newActivePlant = -1;
	/// <summary>
	/// False while aiming, so keys 1-3 cannot switch plants mid-drag.
	/// </summary>
	bool _canChange;
	/// <summary>
	/// Countdown shared by the intro drop and the 0.3 s arrow slide.
	/// </summary>
	float _time;
	/// <summary>
	/// Alpha of the no-shot marker; above 1 it stays solid, from 1 down to 0 it fades.
	/// </summary>
	float _noCursorTime;
	public void StartLevel(PLANT_TYPE[] plantTypes)
	{
		_canChange = true;
		
		if (_plants == null) _plants = new BasePlant[3];
		
		RemoveAll();
		
		_activePlant = -1;
		_newActivePlant = 3;
		_time = 0;
		
		int i = 0;
		foreach(PLANT_TYPE type in plantTypes)
		{
			int index = (int)type;
			// Only type indices 1-9 with a prefab make a plant; others leave the slot empty.
			if (index > 0 && index < 10 && Prefabs.plantPrefabs[index])
			{
				BasePlant plant = Instantiate(Prefabs.plantPrefabs[index]);
				if (Upgrade.GetValue(plant.upgradeEntity) < 0) Upgrade.SetValue(plant.upgradeEntity, 0);
				_plants[i] = plant;
				
				_plants[i].transform.parent = transform;
				// Starts 8 cells above its slot; Update lowers it during the intro.
				_plants[i].transform.position = PathClass.XYToCellCenter(0.5f, 2 * i + 2) + Vector3.forward * (CONST.CHARACTER_Z_OFFSET + 0.5f + 0.3f) + Vector3.up * CONST.CELL_SIZE.y * 8;
				// The lowest filled slot becomes the first selection.
				if (_activePlant < 0)
					_activePlant = i;
			}
			else
				_plants[i] = null;
			i++;
		}
		if (_activePlant >= 0)
		{
			arrow.gameObject.SetActive(true);
			arrow.position = _plants[_activePlant].transform.position + _offset;
		}
		else
			arrow.gameObject.SetActive(false);
		// Two fertilizers at column 1.9, rows 4.3 and 6.3.
		for (i = 0; i < 2; ++i)
		{
			Fertilizer fertilizer = Instantiate(Prefabs.fertilizerPrefab);
			fertilizer.transform.parent = transform;
			fertilizer.transform.position = PathClass.XYToCellCenter(1.9f, 2 * i + 4.3f) + Vector3.forward * (CONST.CHARACTER_Z_OFFSET + 0.5f + 0.3f);
		}
		
		_earthquakeTime = 0;
		_earthquakeCount = -1;
		
		_annihilationTime = 0;
		_annihilationWave = -1;
		_annihilationCount = -1;
	}
	
	public void Awake()
	{
		arrow.localScale = Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER * 0.8f * 0.7f;
		noCursor.transform.localScale = Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER * 0.8f * 1.2f;
		_newActivePlant = -1;
		_offset = new Vector3(-0.7f * CONST.CHARACTER_SIZE_MULTIPLIER * 0.8f, -0.25f * CONST.CHARACTER_SIZE_MULTIPLIER * 0.8f, -6.7f);
		
		lowPassValue = Input.acceleration;

		noCursor.SetActive(false);
	}
	
	float _quakeTime;
	public Transform[] stones;
	public void Update()
	{
		if(GameLogic.isStartingLevel && _newActivePlant >= 0)
		{
			// Intro: _newActivePlant starts at 3, so the first expiry places nothing and just
			// finds the highest filled slot below. Each plant sits 16·_time cells above its slot,
			// so it starts 8 up at _time 0.5, matching StartLevel, and lands at 0.
			_time -= Time.deltaTime;
			if (_time <= 0)
			{
				if (_newActivePlant < 3 && _plants[_newActivePlant] != null)
				{
					_plants[_newActivePlant].transform.position = PathClass.XYToCellCenter(0.5f, 2 * _newActivePlant + 2) + Vector3.forward * (CONST.CHARACTER_Z_OFFSET + 0.5f + 0.3f);
					GameObject effectFertilizer = Instantiate(Prefabs.fertelizerEffect[2]);
					effectFertilizer.transform.parent = transform;
					effectFertilizer.transform.position = PathClass.XYToCellCenter(0.5f, 2 * _newActivePlant + 2.5f);
					_plants[_newActivePlant].SetInfo();
				}
				while ((--_newActivePlant) >= 0)
				{
					if (_plants[_newActivePlant] != null)
					{
						_time = 0.5f;
						return;
					}
				}
				// All slots done and _newActivePlant is -1, so this branch stops and play begins.
				_time = 0;
				GameLogic.StartLevel();
				GameLogic.ViewEnemy(null);
				if (_activePlant >= 0)
				{
					arrow.gameObject.SetActive(true);
					arrow.position = _plants[_activePlant].transform.position + _offset;
				}
			}
			else
				_plants[_newActivePlant].transform.position = PathClass.XYToCellCenter(0.5f, 2 * _newActivePlant + 2) + Vector3.forward * (CONST.CHARACTER_Z_OFFSET + 0.5f + 0.3f) + Vector3.up * 16 * _time * CONST.CELL_SIZE.y;
		}
		else
		{
			if(_time > 0)
			{
				_time -= Time.deltaTime;
				// Ease-out slide over 0.3 s: at _time 0.3 coef is 0 (start position), at 0.15 it
				// is 0.75, at 0 it reaches the target.
				float coef = 1 - Mathf.Pow(_time / 0.3f, 2);
				arrow.position = coef * (PathClass.XYToCellCenter(0.5f, 2 * _activePlant + 2) + _offset) + (1 - coef) * _startArrowPosition;
			}
			
			if (_quakeTime > 0) {
				// Counts down at double speed, so a quake set to 1 lasts 0.5 s while the stones
				// move 8 cell rows to their rest row.
				_quakeTime -= Time.deltaTime * 2;
				for(int i = 0; i < 3; ++i) {
					stones[i].position = PathClass.XYToCellBottom(0.5f, i * 2.0f + 1.75f - 8 * _quakeTime);
				}
				// Quake over: each occupied slot reloads with a small blast, and the stones are
				// hidden.
				if (_quakeTime <= 0)
				{
					for(int i = 0; i < 3; ++i) {
						if (_plants[i] != null)
						{
							_plants[i].StartReload();
							Boom.Show(PathClass.XYToCellBottom(0.5f, i * 2.0f + 1.75f), 0.5f, 0, false, 3);
						}
					}
					for (int i = 0; i < 3; ++i) 
						stones[i].gameObject.SetActive(false);
				}
			}
			
			
			
			// Key 4 or a jolt calls the same Earthquake, whose own guard stops repeats.
			if(Input.GetKeyDown(KeyCode.Alpha4))
				Earthquake();
			acceleration = Input.acceleration;
			lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);
			// Triggers when the reading departs from the smoothed value by a squared magnitude of
			// 2 or more, about 1.41 in Input.acceleration units.
			if((acceleration - lowPassValue).sqrMagnitude >= 2)
				Earthquake();
			
			if (!GameLogic.isPause && !GameLogic.isEnd)
			{
				// One rock per 0.2 s while the count is 0 or more: counts 5 through 0 give six
				// rocks, at random columns 3-10 on row -1.
				if (_earthquakeCount >= 0)
				{
					_earthquakeTime -= Time.deltaTime;
					if (_earthquakeTime <= 0)
					{
						_earthquakeTime = 0.2f;
						--_earthquakeCount;
						
						BaseAmmo rock = Instantiate(rockAmmo);
						rock.transform.position = PathClass.XYToCellCenter(Random.value * 7 + 3, -1);
						rock.transform.parent = transform;
						rock.Throw(-8 * (1 + (Random.value * 2 - 1) * 0.2f) * Vector3.up);
						CameraDebug.Shake();
					}
				}
				AnnihilationUpdate(Time.deltaTime);
			}
			
			if(_canChange && !GameLogic.isPause && !GameLogic.isEnd)
			{
				// Keys 1-3 select a filled slot; a change starts the arrow slide from where the
				// arrow is now.
				if(Input.GetKeyDown(KeyCode.Alpha1) && _plants[0] != null)
				{
					if (_activePlant != 0)
					{
						_startArrowPosition = arrow.position;
						_time = 0.3f;
					}
					_activePlant = 0;
				}
				if(Input.GetKeyDown(KeyCode.Alpha2) && _plants[1] != null)
				{
					if (_activePlant != 1)
					{
						_startArrowPosition = arrow.position;
						_time = 0.3f;
					}
					_activePlant = 1;
				}
				if(Input.GetKeyDown(KeyCode.Alpha3) && _plants[2] != null)
				{
					if (_activePlant != 2)
					{
						_startArrowPosition = arrow.position;
						_time = 0.3f;
					}
					_activePlant = 2;
				}
			}
			// Fading runs only from 1 down; the 1.1 set during a drag holds the marker fully
			// visible.
			if (GameLogic.isEnd || GameLogic.isPause)
			{
				noCursor.SetActive(false);
			}
			else if (_noCursorTime > 0 && _noCursorTime <= 1)
			{
				_noCursorTime -= Time.deltaTime / 0.5f;
				noCursor.transform.GetChild(0).GetComponent<MeshRenderer>().material.color = new Color(1, 1, 1, _noCursorTime);
				if (_noCursorTime <= 0)
				{
					noCursor.SetActive(false);
				}
			}
		}
	}
	public void Earthquake()
	{
		// Runs only when the bonus is available and no shower is running; it clears
		// Bonuses.canShake, so another shower needs that flag set again.
		if(Bonuses.canShake && !GameLogic.isPause && !GameLogic.isEnd && _earthquakeCount < 0)
		{
			_earthquakeCount = 5;
			_earthquakeTime = 0;
			Bonuses.canShake = false;
			GameLogic.SetEnableEarthQuake(false);
			GetComponent<AudioSource>().clip = sounds[0];
			GetComponent<AudioSource>().Play();
			APvDZ_Progress.IncParam(ACHIEVEMENT.EARTHQUAKE);
		}
	}
	
	public bool CanAnnihilation()
	{
		return _annihilationWave < 0;
	}
	
	public void Annihilation()
	{
		// A second call while a sweep runs does nothing.
		if(_annihilationWave < 0)
		{
			_annihilationWave = 0;
			_annihilationCount = 8;
			_annihilationTime = 0;
		}
	}
	
	void AnnihilationUpdate(float deltaTime)
	{
		if (_annihilationWave >= 0)
		{
			// Drops a bomb every 0.5 s at column 10 - count, sweeping columns 2 through 10 (nine
			// bombs) before the wave counter goes to -1 and stops.
			_annihilationTime -= deltaTime;
			if (_annihilationTime <= 0)
			{
				BaseAmmo rock = Instantiate(bombAmmo);
				rock.transform.position = PathClass.XYToCellCenter(10 - _annihilationCount, -1);
				rock.transform.parent = transform;
				rock.Throw(Vector3.zero);
				_annihilationTime = 0.5f;
				--_annihilationCount;
				if (_annihilationCount < 0)
				{
					--_annihilationWave;
					_annihilationCount = 8;
				}
			}
		}
	}
	public BaseAmmo rockAmmo;
	public BaseAmmo bombAmmo;
	
	public void Release(Vector2 position, Vector2 speed)
	{	
		// If the press selected a plant it is only cleared; otherwise the active plant fires
		// unless a quake is running, and the no-shot marker starts fading.
		if (_newActivePlant >= 0)
		{
			_newActivePlant = -1;
		}
		else
		{
			if(_activePlant >= 0 && _quakeTime <= 0)
				_plants[_activePlant].Shot();
			_noCursorTime = 1;
		}
		_canChange = true;
	}
	public void OnPointerDown(BaseEventData data)
	{
		PointerEventData sd = (PointerEventData)data;
		if (sd.button == PointerEventData.InputButton.Left)
		{
			// Moves the pixel origin to screen center and scales into world units, matching plant
			// and UI hit tests.
			sd.position -= new Vector2(Screen.width, Screen.height) * 0.5f;
			sd.position *= BaseMenu.pixelSize;
			// UI elements take the press first; pointerDrag is cleared so no drag follows.
			foreach(InputElementBase item in InputElementBase.all)
			{
				if(item.Press(sd.position))
				{
					sd.pointerDrag = null;
					return;
				}
			}
			
			if (GameLogic.isPause || GameLogic.isEnd) return;
			
			for(int i = 0; i < 3; ++i)
			{
				if(_plants[i] != null && _plants[i].HitTest(sd.position))
				{
					_newActivePlant = i;
					break;
				}
			}
			
			if (_newActivePlant >= 0)
			{
				if (_newActivePlant != _activePlant)
				{
					_startArrowPosition = arrow.position;
					_time = 0.3f;
				}
				_activePlant = _newActivePlant;
			}
			else if(_quakeTime <= 0 && _activePlant >= 0)
			{
				// A press less than 0.85 cell radius right of the plant, or anywhere left of it,
				// counts as reselecting it, so the release won't fire; Pumpkin always aims
				// instead.
				if (sd.position.x - _plants[_activePlant].transform.position.x < CONST.CELL_RADIUS * 0.85f && _plants[_activePlant].GetType() != typeof(Pumpkin))
				{
					_newActivePlant = _activePlant;
				}
				else
				{
					_plants[_activePlant].Aim(sd.position);
					_canChange = false;
				}
			}
		}
	}
	
	public void OnMove(BaseEventData data)
	{
		PointerEventData sd = (PointerEventData)data;
		if (sd.button == PointerEventData.InputButton.Left)
		{
			sd.position -= new Vector2(Screen.width, Screen.height) * 0.5f;
			sd.position *= BaseMenu.pixelSize;
			if (_newActivePlant < 0 && _activePlant >= 0 && _quakeTime <= 0)
			{
				_plants[_activePlant].Aim(sd.position);
				PLANT_PHASE phase = _plants[_activePlant].phase;
				// Shows the no-shot marker when the phase lies outside ATTACK..PAUSE_RELOAD by
				// enum order, or for Pumpkin is anything but ATTACK; the sound replays on every
				// move event that meets this.
				if (phase < PLANT_PHASE.ATTACK || phase > PLANT_PHASE.PAUSE_RELOAD || _plants[_activePlant].GetType() == typeof(Pumpkin) && phase != PLANT_PHASE.ATTACK)
				{
					noCursor.SetActive(true);
					noCursor.GetComponent<AudioSource>().Play();
					noCursor.transform.GetChild(0).GetComponent<MeshRenderer>().material.color = Color.white;
					noCursor.transform.position = (Vector3)sd.position - Vector3.forward * 8.9f;
					_noCursorTime = 1.1f;
				}
				else
				{
					noCursor.SetActive(false);
				}
			}
		}
	}
	public void OnPointerUp(BaseEventData data)
	{
		PointerEventData sd = (PointerEventData)data;
		if (sd.button == PointerEventData.InputButton.Left)
		{
			sd.position -= new Vector2(Screen.width, Screen.height) * 0.5f;
			sd.position *= BaseMenu.pixelSize;
			// Same handling as Release.
			if (_newActivePlant >= 0)
			{
				_newActivePlant = -1;
			}
			else
			{
				if(_activePlant >= 0 && _quakeTime <= 0)
					_plants[_activePlant].Shot();
				_noCursorTime = 1;
			}
			_canChange = true;
		}
	}
	
	public void AfterUpgrade()
	{
		for(int i = 0; i < 3; ++i)
		{
			if(_plants[i] != null)
			{
				_plants[i].AfterUpgrade();
			}
		}
	}
	
	public void Victory(int fertilizerPrice)
	{
		// Ends any press first, which can fire the active plant as a release would.
		Release(Vector3.zero, Vector3.zero);
		
		_fertilizerPrice = fertilizerPrice;
		for(int i = 0; i < 3; ++i)
		{
			if(_plants[i] != null)
			{
				_plants[i].Victory();
			}
		}
		// Scores health × price for the first fertilizer, e.g. health 3 at price 50 shows 150,
		// then the last one a second later; if the first is spent, the last is scored at once.
		Fertilizer fertilizer = Fertilizer.all[0];
		if(fertilizer.GetHealth() > 0)
		{
			PointText.Create(fertilizer.transform.position, (fertilizer.GetHealth() * _fertilizerPrice).ToString());
			Destroy(fertilizer.gameObject);
			GetComponent<AudioSource>().clip = sounds[1];
			GetComponent<AudioSource>().Play();
			Invoke("SecondFertilizerPoints", 1);
		}
		else
			SecondFertilizerPoints();
	}
	
	public void SecondFertilizerPoints()
	{
		Fertilizer fertilizer = Fertilizer.all[Fertilizer.all.Count - 1];
		if(fertilizer.GetHealth() > 0)
		{
			PointText.Create(fertilizer.transform.position, (fertilizer.GetHealth() * _fertilizerPrice).ToString());
			Destroy(fertilizer.gameObject);
			GetComponent<AudioSource>().clip = sounds[1];
			GetComponent<AudioSource>().Play();
		}
	}
	
	public void Lose()
	{
		Release(Vector3.zero, Vector3.zero);
	}
	
	int _fertilizerPrice = -1;
	
	public void Quake()
	{
		CameraDebug.Shake();
		_quakeTime = 1;
		// An active aim is fired with Shot(true) and released before shooting is blocked.
		if (_newActivePlant < 0 && _activePlant >= 0)
		{
			_plants[_activePlant].Shot(true);
			Release(Vector3.zero, Vector3.zero);
		}
		for(int i = 0; i < 3; ++i)
		{
			// Stones appear only for occupied slots, starting 8 cell rows off their rest row.
			stones[i].gameObject.SetActive(_plants[i] != null);
			stones[i].position = PathClass.XYToCellBottom(0.5f, i * 2.0f + 1.75f - 8 * _quakeTime);
		}
	}
	
	public void TakeGadget(int index)
	{
		// index must be a filled slot.
		_plants[index].TakeGadget();
	}
	
}
