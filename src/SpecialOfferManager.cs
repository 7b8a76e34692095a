/*
 * Runs a timed discount offer for players who have finished the tutorial and are not subscribed.
 * Start restores the saved offer state and the paying/non-paying user type, then a coroutine adds
 * _timePeriodToCheck to a saved counter every period and calls CheckAndSwitchDiscountState. That
 * method ends the active offer once its real-time window runs out, or picks the next offer from
 * the previous one, the user type and how long the counter has run. StartDiscountState sets the
 * slot and discount fraction for the chosen offer, moves current to previous, restarts the offer
 * clock, raises the events and saves all state.
 */
using System.Collections;
using System.Collections.Generic;
using HM;
using HM.TimeManagerSingleton;
using UnityEngine;

public class SpecialOfferManager : MonoBehaviour
{
    /// <summary>
    /// Stored under kPrevUserTypeKey as 0 for Paying and 1 for NotPaying, not as the enum's own
    /// value.
    /// </summary>
    public  enum UserPayType         { Paying, NotPaying }
    /// <summary>
    /// Saved as its int value, so reordering or inserting members would change what older saved
    /// states load as.
    /// </summary>
    public enum DiscountState { NoDiscount, State0, State1, State2, State3, State4, State5, State1pay, State2pay,
        State3pay}

    /// <summary>
    /// Holds the wait counter in the same units as _timePeriodToCheck, which the coroutine passes
    /// to WaitForSeconds.
    /// </summary>
    private const string kGameSecondsSaveKey        = "SOGameMinutesSaveKey";
    private const string kPrevUserTypeKey           = "SOPrevUserTypeKey";
    private const string kPrevDiscountStateKey      = "SOPrevDiscountStateKey";
    private const string kCurrentDiscountStateKey   = "SOCurrentDiscountStateKey";
    private const string kFlagZlostniyKey           = "SOFlagZlostniyKey";
    private const string kFlagTurnedInNopayKey      = "SOTurnedInNoPayKey";
    private const string kTMFlagDiscountStartedKey  = "TMFlagDiscountStartedKey";
    
    /// <summary>
    /// Wait counter, reset to 0 only when an offer expires, so it keeps growing while an offer is
    /// active and counts from the end of the last one.
    /// </summary>
    [SerializeField] private float _timeWaitGameTime;

    public UnityEngine.Events.UnityEvent onNewDiscountStarted;
    public UnityEngine.Events.UnityEvent onDiscountEnded;

    /// <summary>
    /// Seconds between checks, and also the amount added to the wait counter on each check.
    /// </summary>
    [SerializeField] private float _timePeriodToCheck = 60;

    private DiscountState _prevState;
    private DiscountState _currentState;
    
    /// <summary>
    /// Slot the offer applies to: 1, 2 or 3 while an offer runs, -1 when none does.
    /// </summary>
    private int          _positionToDiscount = -1;
    private bool         _flagTurnedInNopay;
    private bool         _flagZlostniy;
    private UserPayType  _userType;

    private StatePersister _sp;
    private TimeManager _tm;

    public UserPayType PayType
    {
        get { return _userType; }
    }

    public bool DiscountActive
    {
        get { return _positionToDiscount != -1; }
    }

    private DiscountState PrevState
    {
        // Falls back to NoDiscount when nothing was saved yet, so a first run starts with no
        // previous offer.
        get { return SecPlayerPrefs.SecurePlayerPrefs.HasKey(kPrevDiscountStateKey)
                   ? (DiscountState) SecPlayerPrefs.SecurePlayerPrefs.GetInt(kPrevDiscountStateKey)
                   : DiscountState.NoDiscount; }
        set
        {
            SecPlayerPrefs.SecurePlayerPrefs.SetInt(kPrevDiscountStateKey, (int) value);
        }
    }
    
    private DiscountState CurrentState
    {
        get { return SecPlayerPrefs.SecurePlayerPrefs.HasKey(kCurrentDiscountStateKey)
                   ? (DiscountState) SecPlayerPrefs.SecurePlayerPrefs.GetInt(kCurrentDiscountStateKey)
                   : DiscountState.NoDiscount; }
        set { SecPlayerPrefs.SecurePlayerPrefs.SetInt(kCurrentDiscountStateKey, (int) value);}
    }
    
    private bool         FlagZlostniy
    {
        // An absent key reads as false.
        get { return SecPlayerPrefs.SecurePlayerPrefs.HasKey(kFlagZlostniyKey) 
                   && SecPlayerPrefs.SecurePlayerPrefs.GetBool(kFlagZlostniyKey);}
        set { SecPlayerPrefs.SecurePlayerPrefs.SetBool(kFlagZlostniyKey, value);}
    }
    
    private bool          FlagTurnedInNopay
    {
        get
        {
            return SecPlayerPrefs.SecurePlayerPrefs.HasKey(kFlagTurnedInNopayKey) 
                   && SecPlayerPrefs.SecurePlayerPrefs.GetBool(kFlagTurnedInNopayKey);
        }
        set
        {
            
            SecPlayerPrefs.SecurePlayerPrefs.SetBool(kFlagTurnedInNopayKey, value);
        }
    }

    private bool _subscribed;

    private float _discount;
    
    /// <summary>
    /// The object survives scene loads, so one timer and one state machine run for the whole
    /// session.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Order matters: _sp must be set before LoadUserTypeAndStartTimer reads it, and LoadVars must
    /// fill _currentState before it is re-applied.
    /// </summary>
    private void Start()
    {
        Singleton<Toolbox>.Instance.specialOfferManager = this;
        
        _sp = Singleton<Toolbox>.Instance.statePersister;
        _tm = Singleton<TimeManager>.Instance;
        
        if (!SecPlayerPrefs.SecurePlayerPrefs.HasKey(kGameSecondsSaveKey))
        {
            _timeWaitGameTime = 0;
            SecPlayerPrefs.SecurePlayerPrefs.SetInt(kGameSecondsSaveKey, 0);
        }
        else
        {
            _timeWaitGameTime = SecPlayerPrefs.SecurePlayerPrefs.GetFloat(kGameSecondsSaveKey);
        }

        // Re-applies the saved offer with fromStart set, which restores slot and discount without
        // moving states, restarting the offer clock or firing events.
        LoadVars();
        LoadUserTypeAndStartTimer();
        StartDiscountState(_currentState, true);
    }

    public string GetCurectDiscountState()
    {
        return _currentState.ToString();
    }

    /// <summary>
    /// Returns -1 as the slot when no offer is active; discount then keeps the fraction of the last
    /// offer.
    /// </summary>
    public int GetCurrentDiscount(out int timeToEnd, out float discount)
    {
        timeToEnd = GetTimeToDiscountEnd();
        discount = _discount;
        return _positionToDiscount;
    }

    /// <summary>
    /// Reads the time stamp under kTMFlagDiscountStartedKey against _sp.DiscountActiveRealTime; the
    /// state machine treats a result of 0 or less as an expired offer.
    /// </summary>
    public int GetTimeToDiscountEnd()
    {
        var adjustedTimeInSeconds = _tm.FireTimeWithTimeInterval(_sp.DiscountActiveRealTime, kTMFlagDiscountStartedKey);
        return adjustedTimeInSeconds;
    }

    /// <summary>
    /// Saves the type at once, but the switch only changes which branch is taken after the current
    /// offer ends.
    /// </summary>
    public void MakeUserPayful()
    {
        SecPlayerPrefs.SecurePlayerPrefs.SetInt(kPrevUserTypeKey, 0);
        _userType = UserPayType.Paying;
    }

    /// <summary>
    /// Held in memory only; after a restart LoadUserTypeAndStartTimer decides again from
    /// _sp.SubscriptionActive.
    /// </summary>
    public void MakeUserSubscribed()
    {
        _subscribed = true;
    }
    
    /// <summary>
    /// Every branch below but the first needs no active offer, so while an offer runs and its time
    /// is left, a call does nothing.
    /// </summary>
    public void CheckAndSwitchDiscountState()
    {
        // Subscribed users and the time before the in-app manager has its info get no state
        // changes at all.
        if (_subscribed || !Singleton<Toolbox>.Instance.inAppManager.InfoRecieved)
            return;
        
        // Truncates the counter to whole units; this is the value every wait threshold below
        // compares against.
        var minutesFromStart = (int)_timeWaitGameTime;

        //Discount ends by time
        if (_currentState != DiscountState.NoDiscount
            && _tm.FireTimeWithTimeInterval(_sp.DiscountActiveRealTime, kTMFlagDiscountStartedKey) <= 0)
        {
            MyDebug.LogWhite($"SOM: Discount finished: {_currentState.ToString()}");
            StartDiscountState(DiscountState.NoDiscount);
            // Restarting the counter here makes each later wait count from the end of this offer.
            _timeWaitGameTime = 0;
            SecPlayerPrefs.SecurePlayerPrefs.SetFloat(kGameSecondsSaveKey, _timeWaitGameTime);
            
            NotifyDiscountEnded();
        }
        // #FSM discounts
        else if (_currentState == DiscountState.NoDiscount && _prevState == DiscountState.NoDiscount)
        {
                // Only this first entry uses >=, the others use >: with DiscountWaitGameTime 300
                // and a 60 period, State0 starts at 300 and each later offer at 360.
                if (minutesFromStart >= _sp.DiscountWaitGameTime)
                    StartDiscountState(DiscountState.State0);


        }
        else if (_currentState == DiscountState.NoDiscount 
                 && _prevState == DiscountState.State0 
                 && _userType == UserPayType.NotPaying)
        {
            if (minutesFromStart > _sp.DiscountWaitGameTime)
                StartDiscountState(DiscountState.State1);
        }
        else if (_currentState == DiscountState.NoDiscount 
                 && _prevState == DiscountState.State1 
                 && _userType == UserPayType.NotPaying)
        {
            if (minutesFromStart > _sp.DiscountWaitGameTime)
                StartDiscountState(DiscountState.State2);
        }
        else if (_currentState == DiscountState.NoDiscount 
                 && _prevState == DiscountState.State2 
                 && _userType == UserPayType.NotPaying)
        {
            if (minutesFromStart > _sp.DiscountWaitGameTime)
                StartDiscountState(DiscountState.State3);
        }
        else if (_currentState == DiscountState.NoDiscount 
                 && _prevState == DiscountState.State3 
                 && _userType == UserPayType.NotPaying)
        {
            // Waits after State3 and State4 are five times longer: with 300 and a 60 period, above
            // 1500 means the check at 1560.
            if (minutesFromStart > _sp.DiscountWaitGameTime * 5)
                StartDiscountState(DiscountState.State4);
        }
        else if (_currentState == DiscountState.NoDiscount 
                 && _prevState == DiscountState.State4
                 && _userType == UserPayType.NotPaying)
        {
            if (minutesFromStart > _sp.DiscountWaitGameTime * 5)
            {
                // Alternates on each pass through State4: the first pass sets the flag and
                // restarts at State0, and the next pass clears it and goes to State5.
                if (_flagZlostniy)
                {
                    _flagZlostniy = false;
                    StartDiscountState(DiscountState.State5);
                }
                else
                {
                    _flagZlostniy = true;
                    StartDiscountState(DiscountState.State0);
                }
            }
        }
        else if (_currentState == DiscountState.NoDiscount 
                 && _prevState == DiscountState.State5
                 && _userType == UserPayType.NotPaying)
        {
            if (minutesFromStart > _sp.DiscountWaitGameTime)
                StartDiscountState(DiscountState.State0);
        }
        else if (_currentState == DiscountState.NoDiscount 
                 && _prevState == DiscountState.State1
                 && _userType == UserPayType.Paying)
        {
            // Any paying user whose last offer came from the non-paying chain moves into the
            // paying chain at State1pay.
            if (minutesFromStart > _sp.DiscountWaitGameTime)
                StartDiscountState(DiscountState.State1pay );
        }
        else if (_currentState == DiscountState.NoDiscount 
                 && _prevState == DiscountState.State2
                 && _userType == UserPayType.Paying)
        {
            if (minutesFromStart > _sp.DiscountWaitGameTime)
                StartDiscountState(DiscountState.State1pay);
        }
        else if (_currentState == DiscountState.NoDiscount 
                 && _prevState == DiscountState.State3
                 && _userType == UserPayType.Paying)
        {
            if (minutesFromStart > _sp.DiscountWaitGameTime * 5)
                StartDiscountState(DiscountState.State1pay);
        }
        else if (_currentState == DiscountState.NoDiscount 
                 && _prevState == DiscountState.State4 // #FSM DiscountState.State4
                 && _userType == UserPayType.Paying)
        {
            if (minutesFromStart > _sp.DiscountWaitGameTime * 5)
                StartDiscountState(DiscountState.State1pay);
        }
        else if (_currentState == DiscountState.NoDiscount 
                 && _prevState == DiscountState.State5
                 && _userType == UserPayType.Paying)
        {
            if (minutesFromStart > _sp.DiscountWaitGameTime)
                StartDiscountState(DiscountState.State1pay);
        }
        else if (_currentState == DiscountState.NoDiscount 
                 && _prevState == DiscountState.State0
                 && _userType == UserPayType.Paying)
        {
            if (minutesFromStart > _sp.DiscountWaitGameTime)
                StartDiscountState(DiscountState.State1pay);
        }
        else if (_currentState == DiscountState.NoDiscount 
                 && _prevState == DiscountState.State1pay)
        {
            if (minutesFromStart > _sp.DiscountWaitGameTime)
                StartDiscountState(DiscountState.State2pay);
        }
        else if (_currentState == DiscountState.NoDiscount 
                 && _prevState == DiscountState.State2pay)
        {
            if (minutesFromStart > _sp.DiscountWaitGameTime)
                StartDiscountState(DiscountState.State3pay);
        }
        else if (_currentState == DiscountState.NoDiscount 
                 && _prevState == DiscountState.State3pay
                 && minutesFromStart > _sp.DiscountWaitGameTime * 5)
        {
            // The first time State3pay ends, the flag is set and State2pay runs again; the next
            // time it is cleared and the user drops to the non-paying chain at State1.
            if (_flagTurnedInNopay)
            {
                _flagTurnedInNopay = false;

                StartDiscountState(DiscountState.State1);
                MakeUserNotPaying();
            }
            else
            {
                _flagTurnedInNopay = true;
                StartDiscountState(DiscountState.State2pay);
            }
        }
    }

    /// <summary>
    /// With fromStart false this records a transition; with true it only restores slot and discount
    /// for the state already loaded.
    /// </summary>
    private void StartDiscountState(DiscountState newState, bool fromStart = false)
    {
        switch (newState)
        {
            case DiscountState.NoDiscount:
                // _discount is left as it was, so it still holds the last offer's fraction.
                _positionToDiscount = -1;
                break;
            case DiscountState.State0:
                _positionToDiscount = 1;
                _discount = 0.2f;
                break;
            case DiscountState.State1:
                _positionToDiscount = 1;
                _discount = 0.4f;
                break;
            case DiscountState.State2:
                _positionToDiscount = 1;
                _discount = 0.4f;
                break;
            case DiscountState.State3:
                _positionToDiscount = 1;
                _discount = 0.8f;
                break;
            case DiscountState.State4: // #FSM DiscountState.State4
                _positionToDiscount = 1;
                _discount = 0.8f;
                break;
            case DiscountState.State5:
                _positionToDiscount = 3;
                _discount = 0.8f;
                break;
            case DiscountState.State1pay:
                _positionToDiscount = 2;
                _discount = 0.3f;
                break;
            case DiscountState.State2pay:
                _positionToDiscount = 2;
                _discount = 0.3f;
                break;
            case DiscountState.State3pay:
                _positionToDiscount = 2;
                _discount = 0.3f;
                break;
        }

        if (!fromStart)
        {
            MyDebug.LogWhite($"SOM: Switching to the discount state {newState.ToString()}");
            MyDebug.LogWhite($"SOM: The old discount state was {_currentState.ToString()}");
            // Previous state must be taken before the current one is overwritten, since the next
            // choice in CheckAndSwitchDiscountState depends on it.
            _prevState = _currentState;
            _currentState = newState;
        }
        else
        {
            MyDebug.LogWhite($"SOM: Switching to prev state ate start {newState.ToString()}");
        }
        
        
        // Only a real new offer restarts the clock under kTMFlagDiscountStartedKey that the expiry
        // check and GetTimeToDiscountEnd read.
        if (newState != DiscountState.NoDiscount
            && !fromStart)
        {
            MyDebug.LogWhite("SOM: Resetting new DISCOUNT time counter");
            MyDebug.LogWhite($"SOM: New discount is {newState.ToString()}");
            _tm.ResetTimeStampForKey(kTMFlagDiscountStartedKey, 0);
            NotifyDiscountStarted();
        }
        
       
        
        // Saves on every call, including the restore from Start.
        SaveVars();
    }
    
    private void MakeUserNotPaying()
    {
        SecPlayerPrefs.SecurePlayerPrefs.SetInt(kPrevUserTypeKey, 1);
        _userType = UserPayType.NotPaying;
    }

    /// <summary>
    /// Saves state when the app goes to the background, as the process may be ended without a
    /// further callback.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
            SaveVars();
    }

    private void StartGameTimer()
    {
        MyDebug.LogWhite("SOM: Starting GAME time counter");
        StartCoroutine(CheckRutine());
    }
    
    /// <summary>
    /// Adds the period after each wait and saves the counter before checking, so a restart resumes
    /// from the last full period.
    /// </summary>
    private IEnumerator CheckRutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(_timePeriodToCheck);
            _timeWaitGameTime += _timePeriodToCheck;
            SecPlayerPrefs.SecurePlayerPrefs.SetFloat(kGameSecondsSaveKey, _timeWaitGameTime);
            CheckAndSwitchDiscountState();
        }
    }
    
    /// <summary>
    /// The timer starts only for a finished tutorial and no active subscription; otherwise the user
    /// is marked subscribed and checks are skipped for the whole session.
    /// </summary>
    private void LoadUserTypeAndStartTimer()
    {
        if (!_sp.SubscriptionActive
            && _sp.TutorialFinishedAll)
        {
            StartGameTimer();
            if (!SecPlayerPrefs.SecurePlayerPrefs.HasKey(kPrevUserTypeKey))
            {
                // With no stored type the user starts as NotPaying, and that is saved.
                SecPlayerPrefs.SecurePlayerPrefs.SetInt(kPrevUserTypeKey, 1);
                _userType = UserPayType.NotPaying;
            }
            else
            {
                _userType = SecPlayerPrefs.SecurePlayerPrefs.GetInt(kPrevUserTypeKey) == 0
                            ? UserPayType.Paying
                            : UserPayType.NotPaying;
            }
        }
        else
        {
            _subscribed = true;
        }
        
    }

    private void LoadVars()
    {
        _flagTurnedInNopay = FlagTurnedInNopay;
        _flagZlostniy = FlagZlostniy;
        _currentState = CurrentState;
        _prevState = PrevState;
    }
    
    /// <summary>
    /// Writes each in-memory field back through its property, then flushes storage with Save.
    /// </summary>
    private void SaveVars()
    {
        FlagTurnedInNopay = _flagTurnedInNopay;
        FlagZlostniy = _flagZlostniy;
        CurrentState = _currentState;
        PrevState = _prevState;
        SecPlayerPrefs.SecurePlayerPrefs.Save();
        MyDebug.LogGreen("SOM: User state saved");
    }
    
    private void NotifyDiscountStarted()
    {
        if (onNewDiscountStarted != null)
        {
            onNewDiscountStarted.Invoke();
        }
    }
    
    private void NotifyDiscountEnded()
    {
        if (onDiscountEnded != null)
        {
            onDiscountEnded.Invoke();
        }
    }
}
