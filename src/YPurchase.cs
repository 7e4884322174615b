using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Events;
/// <summary>
/// 
/// Функционал
/// - Обработчик покупок внутри и не внутри платформы (Android, IOS)
/// </summary>

using SyvaDor.Purchase;

public partial class YPurchase : YPurchaseCore
{
    /// <summary>
    /// Лог вывода. Отвечает за вывод логов в консоль. true - включен, false - выключен
    /// </summary>
    [SerializeField] bool m_isLog;


    /// <summary>
    /// Объект для доступа к компоненту
    /// </summary>
    static YPurchase mc_this;

    /// <summary>
    /// Конструктор монобеха, для создания и добавления к объекту все остального
    /// </summary>
    static YPurchase()
    {
        // Runs once, on first use of the type; Create() exists only so callers can trigger it. It
        // builds a persistent object carrying the component and starts store initialization.
        GameObject instObj = new GameObject("_YPurchase");
        // Keeps the purchase listener alive across scene loads.
        DontDestroyOnLoad(instObj);

        mc_this = instObj.AddComponent<YPurchase>();

        mc_this.Init();
    }


    /// <summary>
    /// Ссылка на созданный монобех. Для доступа к проигрывателю с других скриптов
    /// </summary>
    public static YPurchase getInstance
    {
        get
        {
            return mc_this;
        }
    }

    /// <summary>
    /// Метод необходимый для активации конструктора монобеха.
    /// </summary>
    public void Create()
    {
        //Nothing, constructor will be invoked
    }


    /// <summary>
    /// Product ids are the enum member names, and each id's index equals its enum value. For
    /// example, NonConsumable.disableads gives the id "disableads" at index 0.
    /// </summary>
    private void Init()
    {
        //Unity IAP
        string[] arr_id_consumable = new string[System.Enum.GetNames(typeof(Consumable)).Length];
        string[] arr_id_nonconsumable = new string[System.Enum.GetNames(typeof(NonConsumable)).Length];
        string[] arr_id_subscription = new string[System.Enum.GetNames(typeof(Subscription)).Length];

        for (int i = 0; i < arr_id_consumable.Length; i++)
        {
            // Casting by index assumes the enum values run from 0 to n-1 without gaps.
            arr_id_consumable[i] = ((Consumable)i).ToString(); // получаем строковое имя из типа данных
        }

        for (int i = 0; i < arr_id_nonconsumable.Length; i++)
        {
            arr_id_nonconsumable[i] = ((NonConsumable)i).ToString(); // получаем строковое имя из типа данных
        }

        for (int i = 0; i < arr_id_subscription.Length; i++)
        {
            arr_id_subscription[i] = ((Subscription)i).ToString(); // получаем строковое имя из типа данных
        }

        base.Init
        (
            arr_id_consumable, // id покупок Consumable
            arr_id_nonconsumable, // id покупок NonConsumable
            arr_id_subscription // id покупок Subscription
        );
    }


    protected override void OnCheckConsumable(int _index, bool _isOpen, IStoreController _controller) // вызывается при загрузке покупок типа Consumable. 
    {
        OnLogMessage("Purchase type Consumable with product ID <" + mm_productIDConsumable[_index] + "> status = " + (_isOpen ? "Open" : "Closed"));
    }

    protected override void OnCheckNonConsumable(int _index, bool _isOpen, IStoreController _controller) // вызывается при загрузке покупок типа NonConsumable
    {
        OnLogMessage("Purchase type NonConsumable with product ID <" + mm_productIDNonConsumable[_index] + "> status = " + (_isOpen ? "Open" : "Closed"));

        // Загружаем данные по ключам
        if (_index == 0) // DisableAds
        {
            // Passes the receipt state either way, so ads are hidden only while a receipt for
            // index 0 (disableads) exists.
            YSupport.AdsHide(_isOpen);
        }
    }

    protected override void OnCheckSubscription(int _index, bool _isValidNow, IStoreController _controller) // вызывается при загрузке покупок типа Subscription. 
    {
        OnLogMessage("Purchase type Subscription with product ID <" + mm_productIDSubscription[_index] + "> status = " + (_isValidNow ? "valid" : "expired"));
    }

    /// <summary>
    /// Member names are the store product ids, and their order sets the indices. Renaming or
    /// reordering changes both.
    /// </summary>
    public enum NonConsumable
    {
        disableads,             // DisableAds = DisableAds
    }

    public bool BuyConsumable(Consumable _idProductConsumable) // покупка покупки типа Consumable
    {

        // The enum value is also the array index.
        return BuyConsumable(mm_productIDConsumable[(int)_idProductConsumable].ToString(), (int)_idProductConsumable);
    }
    public bool BuyConsumable(string _idProductConsumable) // покупка покупки типа Consumable
    {
        // An id not in the list starts nothing and returns false.
        for (int i = 0; i < mm_productIDConsumable.Length; i++)
        {
            if (_idProductConsumable == mm_productIDConsumable[i])
            {
                return BuyConsumable(_idProductConsumable, i);
            }
        }

        return false;
    }

    public bool BuyNonConsumable(NonConsumable _idProductNonConsumable) // покупка покупки типа NonConsumable
    {
        return BuyNonConsumable(mm_productIDNonConsumable[(int)_idProductNonConsumable].ToString(), (int)_idProductNonConsumable);
    }
    public bool BuyNonConsumable(string _idProductNonConsumable) // покупка покупки типа NonConsumable
    {
        for (int i = 0; i < mm_productIDNonConsumable.Length; i++)
        {
            if (_idProductNonConsumable == mm_productIDNonConsumable[i])
            {
                return BuyNonConsumable(_idProductNonConsumable, i);
            }
        }

        return false;
    }

    public bool BuySubscription(Subscription _idProductSubscription) // покупка покупки типа Subscription
    {
        return BuySubscription(mm_productIDSubscription[(int)_idProductSubscription].ToString(), (int)_idProductSubscription);
    }
    public bool BuySubscription(string _idProductSubscription) // покупка покупки типа Subscription
    {
        for (int i = 0; i < mm_productIDSubscription.Length; i++)
        {
            if (_idProductSubscription == mm_productIDSubscription[i])
            {
                return BuySubscription(_idProductSubscription, i);
            }
        }

        return false;
    }


    protected override void OnPurchaseConsumable(PurchaseEventArgs _args, int _idProductInt)
    {
        OnLogMessage("You purchase a product type Consumable c idProduct = " + ((Consumable)_idProductInt));
    }
    protected override void OnPurchaseNonConsumable(PurchaseEventArgs _args, int _idProductInt)
    {
        OnLogMessage("You purchase a product type NonConsumable c idProduct = " + ((NonConsumable)_idProductInt));

        switch (_idProductInt)
        {
            // Hides ads right after the purchase, without waiting for the next launch check.
            case (int)NonConsumable.disableads: YSupport.AdsHide(true);
                break;
        }
    }

    protected override void OnPurchaseSubscription(PurchaseEventArgs _args, int _idProductInt)
    {
        OnLogMessage("You purchase a product type Subscription c idProduct = " + ((Subscription)_idProductInt));
    }

    /// <summary>
    /// Messages are logged as warnings, and only while m_isLog is set.
    /// </summary>
    protected override void OnLogMessage(string _logMessage)
    {
        if (m_isLog)
        {
            Debug.LogWarning("YPurchaseLog -> " + _logMessage);
        }
    }
}
