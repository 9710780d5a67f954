/*
 * Holds the player's coin balance, shows it and the current unit and worker prices in Text fields,
 * and persists every change. Purchases go through CanPlaceUnit or CanPlaceWorker, which test and
 * deduct in one call, and each unit bought raises the next unit price by UnitIncrement.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
public class CoinsManager : MonoBehaviour
{
    public static CoinsManager Instance;
    public Text TotalCoins;
    /// <summary>
    /// Replaced in Start by the saved balance.
    /// </summary>
    private int _totalAmount=1000;
    public int WorkerPrice;
    public Text WorkerCoins;
    public int UnitPrice;
    public Text UnitCoins;
    [ReadOnly]
    public int UnitIncrement=5;
    // Use this for initialization
    void Start()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    
        TotalAmount = SaveData.Instance.Coins;
        TotalCoins.text = TotalAmount.ToString();
        UnitCoins.text = UnitPrice.ToString();
        WorkerCoins.text = WorkerPrice.ToString();
    }
    public int TotalAmount {
        get {
            return _totalAmount;
        }
        // Every assignment, including the one in Start, writes SaveData and saves progress, so
        // each purchase or collection is stored at once.
        set {
            _totalAmount = value;
            TotalCoins.text = _totalAmount.ToString();
            SaveData.Instance.Coins = _totalAmount;
            GSF_SaveLoad.SaveProgress();
        }
    }
    public void WorkerCollection(int Amount) {
        TotalAmount = TotalAmount + Amount;
        TotalCoins.text = TotalAmount.ToString();
    }
    /// <summary>
    /// A true result has already paid the price: with 1000 coins, UnitPrice 100 and UnitIncrement
    /// 5, one call leaves 900 and a next price of 105.
    /// </summary>
    public bool CanPlaceUnit()
    {
        if (TotalAmount >= UnitPrice)
        {
            DeductUnitPrice();
            return true;
        }
        else {
            return false;
        }
    }
    public bool CanPlaceWorker()
    {
        if (TotalAmount >= WorkerPrice)
        {
            DeductWorkerPrice();
            return true;
        }
        else {
            return false;
        }
    }
    void UpdateUnitCoins() {
        UnitPrice =UnitPrice+ UnitIncrement;
        UnitCoins.text = UnitPrice.ToString();
    }
    void DeductUnitPrice() {
        TotalAmount=TotalAmount- UnitPrice;
        UpdateUnitCoins();
    }
    void DeductWorkerPrice()
    {
        TotalAmount = TotalAmount - WorkerPrice;
    }
}
