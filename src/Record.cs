/// <summary>
/// Holds a level's best result in a PrefRecord fetched from SaveCentral by level id. The time,
/// rounds, errors, timesPlayed and tries properties read and write that pref, and stars and
/// mainValue are derived from the Level. UpdateRecord compares a finished game with the stored best
/// using Compare and overwrites the stored values only on BestNew. It then stacks the game into the
/// pref, or marks it deferred and dirty, and saves. Compare ranks by stars first. On a tie it uses
/// time then errors for TotalTime levels, or rounds, time and errors for the rest. The string
/// constructor leaves level at 0, so GetLevel then reads Level.levels[0].
/// </summary>
public class Record
{
	public string id = string.Empty;
	public int level;
	public Profile profile;
	public PrefRecord pref;
	/// <summary>
	/// Set by UpdateRecord before any overwrite, so it holds the stars of the previous best.
	/// </summary>
	public int prevStars;
	public int stars
	{
		get
		{
			Level _l = GetLevel();
			// Recomputed from the Level on every read; nothing is cached.
			return _l.Stars(this.time, this.rounds);
		}
	}
	public float time
	{
		get
		{
			return pref.m_time;
		}
		set
		{
			pref.m_time = value;
		}
	}
	public int rounds
	{
		get
		{
			return pref.m_rounds;
		}
		set
		{
			pref.m_rounds = value;
		}
	}
	public int errors
	{
		get
		{
			return pref.m_errors;
		}
		set
		{
			pref.m_errors = value;
		}
	}
	public int timesPlayed
	{
		get
		{
			// Base plus own count. The setter stores the difference, so with a base of 3,
			// assigning 10 stores 7 and reads back 10.
			return pref.m_timesPlayed + pref.m_timesPlayedBase;
		}
		set
		{
			pref.m_timesPlayed = value - pref.m_timesPlayedBase;
		}
	}
	public int tries
	{
		get
		{
			return pref.m_tries + pref.m_triesBase;
		}
		set
		{
			pref.m_tries = value - pref.m_triesBase;
			// Saves tries at once, while the other setters rely on a later pref.Save.
			pref.SaveTries();
		}
	}
	public string mainValue
	{
		get
		{
			string _s = string.Empty;
			Level _l = GetLevel();
			// TimeAttack is checked first, so it shows rounds whatever its starValue; a level
			// matching no case returns an empty string.
			if (_l.sequencer == Level.Sequencer.TimeAttack)
			{
				_s = rounds.ToString();
			}
			else if (_l.starValue == Level.StarValue.Survival)
			{
				_s = rounds.ToString();
			}
			else if (_l.starValue == Level.StarValue.TotalTime)
			{
				// Convert
				_s = (UnityEngine.Mathf.FloorToInt(this.time) / 60).ToString("00") + ":";
				_s += (UnityEngine.Mathf.FloorToInt(this.time) % 60).ToString("00");
			}
			return _s;
		}
	}

	public enum RecordSyncResult
	{
		BestPrev,
		Same,
		BestNew
	}

	public Record(Profile _profile, int _level)
	{
		this.level = _level;
		this.profile = _profile;

		id = GetLevel().id;

		pref = SaveCentral.GetPref(id) as PrefRecord;
	}

	public Record(string _id)
	{
		this.id = _id;
		pref = SaveCentral.GetPref(id) as PrefRecord;
	}

	public RecordSyncResult UpdateRecord(int _rounds, float _time, int _errors, bool _stack=true)
	{
		// Best stars
		prevStars = stars;
		RecordSyncResult result = Compare(_rounds, _time, _errors);
		if (result == RecordSyncResult.BestNew)
		{
			rounds = _rounds;
			time = _time;
			errors = _errors;
		}
		if (_stack)
		{
			// Survival levels stack the round count and others stack the time; the ternary
			// converts both to float.
			pref.StackGame(GetLevel().starValue == Level.StarValue.Survival ? _rounds : _time);
		}
		else
		{
			pref.SetDeferred();
			pref.SetDirty(true, true);
		}
		pref.Save();
		return result;
	}

	public static RecordSyncResult Compare_Rounds_Time_Errors(int _rounds, float _time, int _errors, int _rounds2, float _time2, int _errors2)
	{
		RecordSyncResult result = RecordSyncResult.Same;
		float _diffTime = _time - _time2;
		// Gaps under 0.001 seconds count as equal so float noise does not decide; for example
		// 30.0004 against 30.0 falls through to errors.
		if (System.Math.Abs(_diffTime) < 0.001)
		{
			_diffTime = 0;
		}
		
		// For example, 5 rounds in 40 s against 5 rounds in 42 s gives a difference of -2, so the
		// new result wins.
		if (_rounds > _rounds2 ||
			(_rounds == _rounds2 && _diffTime < 0) ||
			(_rounds == _rounds2 && _diffTime == 0 && _errors < _errors2))
		{
			result = RecordSyncResult.BestNew;
		}
		else if (
			_rounds < _rounds2 ||
			(_rounds == _rounds2 && _diffTime > 0) ||
			(_rounds == _rounds2 && _diffTime == 0 && _errors > _errors2))
		{
			result = RecordSyncResult.BestPrev;
		}
		else
		{
			result = RecordSyncResult.Same;
		}
		return result;
	}

	public static RecordSyncResult Compare_Time_Errors(int _rounds, float _time, int _errors, int _rounds2, float _time2, int _errors2)
	{
		RecordSyncResult result = RecordSyncResult.Same;
		float _diffTime = _time - _time2;
		if (System.Math.Abs(_diffTime) < 0.001)
		{
			_diffTime = 0;
		}
		
		// A stored time of 0 means no time is recorded yet, so any new result is BestNew.
		if ((_time2 == 0f) || (_diffTime < 0) || (_diffTime == 0 && _errors < _errors2))
		{
			result = RecordSyncResult.BestNew;
		}
		else if (
			(_diffTime > 0) ||
			(_diffTime == 0 && _errors > _errors2))
		{
			result = RecordSyncResult.BestPrev;
		}
		else
		{
			result = RecordSyncResult.Same;
		}
		return result;
	}

	public RecordSyncResult Compare(int _rounds, float _time, int _errors)
	{
		RecordSyncResult result = RecordSyncResult.Same;

		// Calculate stars
		Level l = GetLevel();
		int newStars = l.Stars(_time, _rounds);
		int cur = this.stars;
		// Stars decide first; the finer comparisons run only when the star counts are equal.
		if (newStars > cur)
		{
			result = RecordSyncResult.BestNew;
		}
		else if (newStars < cur)
		{
			result = RecordSyncResult.BestPrev;
		}
		else
		{
			if (l.starValue == Level.StarValue.TotalTime)
			{
				result = Compare_Time_Errors(_rounds, _time, _errors, rounds, time, errors);
			}
			else
			{
				result = Compare_Rounds_Time_Errors(_rounds, _time, _errors, rounds, time, errors);
			}
		}
		
		return result;
	}

	public Level GetLevel()
	{
		// Has no range check; level must be a valid index into Level.levels.
		return Level.levels[level];
	}
}
