using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace SyvaDor.Purchase
{
    /// <summary>
    /// Store listener for Unity IAP. The controller, the extensions and the pending request live in
    /// static fields, so every instance shares them.
    /// </summary>
    public class YPurchaseListener : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Массив, в котором хранятся идентификаторы покупкок типа Consumable
        /// </summary>
        [SerializeField] protected string[] mm_productIDConsumable;
        /// <summary>
        /// Массив, в котором хранятся идентификаторы покупкок типа NonConsumable
        /// </summary>
        [SerializeField] protected string[] mm_productIDNonConsumable;
        /// <summary>
        /// Массив, в котором хранятся идентификаторы покупкок типа Subscription
        /// </summary>
        [SerializeField] protected string[] mm_productIDSubscription;


        /// <summary>
        /// Контроллер магазина покупок
        /// </summary>
        private static IStoreController m_StoreController; // статический, так как должно быть инициализированно перед вызовом дочернего класса
        /// <summary>
        ///  Поставщик расширений магазина
        /// </summary>
        private static IExtensionProvider m_StoreExtensionProvider; // статический, так как должно быть инициализированно перед вызовом дочернего класса
        /// <summary>
        /// Строковый идентификатор покупки
        /// </summary>
        private static string m_product;
        /// <summary>
        /// Индекс покупки в списке покупок
        /// </summary>
        private static int m_idProductInt;


        /// <summary>
        /// Инициализация покупок. Вызывается из обратного класса
        /// </summary>
        protected void InitPurchages()
        {
            // Only the first caller registers products. Later instances reuse the static
            // controller and get no OnInit call.
            if (m_StoreController == null)
            {
                if(IsInitialized()) // проверка на инициализацию. Вернет значение, если платформа уже инициализированна
                {
                    return;
                }

                var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()); // создаем конфигуратор для будующей инициализации

                for (int i = 0; i < mm_productIDConsumable.Length; i++)
                {
                    builder.AddProduct(mm_productIDConsumable[i], ProductType.Consumable); // добавляем в конфигуратор покупки типа Consumable
                }


                for (int i = 0; i < mm_productIDNonConsumable.Length; i++)
                {
                    builder.AddProduct(mm_productIDNonConsumable[i], ProductType.NonConsumable); // добавляем в конфигуратор покупки типа NonConsumable
                }


                for (int i = 0; i < mm_productIDSubscription.Length; i++)
                {
                    builder.AddProduct(mm_productIDSubscription[i], ProductType.Subscription, new IDs(){ // добавляем в конфигуратор покупки типа Subscription
                        { "com.unity3d.subscription.new", "AppleAppStore" },                              // для разных ключей
                        { "com.unity3d.subscription.original", "GooglePlay" }
                    });
                }
                
                
                // Initialization is asynchronous. The result arrives in OnInitialized or
                // OnInitializeFailed.
                UnityPurchasing.Initialize(this, builder); // инициализируем
            }
        }

        public void OnInitialized(IStoreController _controller, IExtensionProvider _extensions)
        {
            OnLogMessage("OnInitialized: PASS");
            // Set before OnInit so the hooks can call CheckStatusPurchases.
            m_StoreController = _controller; // сохраняем ссылку на контроллер (класс управляющий покупками)
            m_StoreExtensionProvider = _extensions; // сохраняем ссылку на поставщика расширений

            OnInit(true, _controller); // вызывается после загрузки и инициализации продуктов
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            OnLogMessage("OnInitializeFailed :" + error);

            // The controller passed here is null, so overrides must check _isInit before using it.
            OnInit(false, null); // вызывается при неуспешной загрузке и инициализации продуктов
        }


        /// <summary>
        /// Проверка правильности инициализации покупок
        /// </summary>
        /// <returns>Вернет статус правильности инициализации</returns>
        private bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }


        /// <summary>
        /// Проверка статуса покупки
        /// </summary>
        /// <param name="_id">Строковый идентификатор покупки, по которой нужно получить информацию</param>
        /// <returns>Статус покупки (куплен/не куплен)</returns>
        protected bool CheckStatusPurchases(string _id)
        {
            // Call this only after initialization and with an id registered in InitPurchages;
            // otherwise there is no controller or product to read.
            Product product = m_StoreController.products.WithID(_id); // получаем продукт под указанным индексом
            
            // A receipt means the store reports the product as owned.
            return product.hasReceipt ? true : false; // получаем статус покупки. Если рецепт покупки работает, значит она куплена
        }

        /// <summary>
        /// Вызывает покупку по строковому идентификатору покупки
        /// </summary>
        /// <param name="_idProduct">Строковый идентификатор покупки</param>
        /// <param name="_idProductInt">Целочисленный индентификатор покупки</param>
        protected void BuyProductID(string _idProduct, int _idProductInt)
        {
            if (IsInitialized()) // если платформа был подключена
            {
                Product product = m_StoreController.products.WithID(_idProduct); // получаем покупку

                if (product != null && product.availableToPurchase) // если покупка получена и она доступна
                {
                    // Remembered so ProcessPurchase can match the store callback to this request.
                    // Only one request is tracked, so a second purchase started before the first
                    // completes replaces it.
                    m_product = _idProduct;
                    m_idProductInt = _idProductInt;
                    m_StoreController.InitiatePurchase(product); // запускаем процедуру покупки
                }
                else
                {
                    // Cleared so a later callback is not matched to a request that never started.
                    m_product = string.Empty;
                    m_idProductInt = -1;
                    OnLogMessage("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                m_product = string.Empty;
                m_idProductInt = -1;
                OnLogMessage("BuyProductID FAIL. Not initialized.");
            }
        }

        /// <summary>
        /// Вызывает процедуру восстановления покупок
        /// </summary>
        public void RestorePurchases()
        {
            if (!IsInitialized())
            {
                return;
            }

            // Transaction restore is handled only on Apple platforms.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                OnLogMessage("RestorePurchases started ...");

                IAppleExtensions apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // The callback only reports the result. Restored products are delivered through
                // ProcessPurchase.
                apple.RestoreTransactions((result) =>
                {
                    OnLogMessage("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            else
            {
                OnLogMessage("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }


        /// <summary>
        /// Вызывается при подтверждении совершения покупки
        /// </summary>
        /// <param name="_args">Объект с хранящейся информацией</param>
        /// <returns></returns>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs _args)
        {
            // A consumable product has been purchased by this user.
            if (String.Equals(_args.purchasedProduct.definition.type.ToString(), ProductType.Consumable.ToString(), StringComparison.OrdinalIgnoreCase) &&
                String.Equals(_args.purchasedProduct.definition.id.ToString(), m_product, StringComparison.Ordinal))
            {
                // A hook runs only when the product id equals the one last requested through
                // BuyProductID. Any other callback, such as a restored transaction, is only
                // logged.
                OnPurchaseConsumable(_args, m_idProductInt);
            }
            // Or ... a non-consumable product has been purchased by this user.
            else if (String.Equals(_args.purchasedProduct.definition.type.ToString(), ProductType.NonConsumable.ToString(), StringComparison.OrdinalIgnoreCase) &&
                String.Equals(_args.purchasedProduct.definition.id.ToString(), m_product, StringComparison.Ordinal))
            {
                OnPurchaseNonConsumable(_args, m_idProductInt);
            }
            else if (String.Equals(_args.purchasedProduct.definition.type.ToString(), ProductType.Subscription.ToString(), StringComparison.OrdinalIgnoreCase) &&
                String.Equals(_args.purchasedProduct.definition.id.ToString(), m_product, StringComparison.Ordinal))
            {
                OnPurchaseSubscription(_args, m_idProductInt);
            }
            // Or ... an unknown product has been purchased by this user.
            else
            {
                OnLogMessage(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", _args.purchasedProduct.definition.id));
            }

            // Reset after every callback so the same request is not dispatched twice. Complete is
            // returned in every branch, so the store will not deliver this purchase again, even
            // when it was only logged.
            m_product = "prostoLevoeZnacheni";
            m_idProductInt = -1;
            // Return a flag indicating whether this product has completely been received, or if the application needs 
            // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
            // saving purchased products to the cloud, and when that save is delayed. 
            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// Вызывается при отмене или ошибке процедуры покупки
        /// </summary>
        /// <param name="_product">Объект product указанной покупки</param>
        /// <param name="_failureReason">Причина, по которой произошла ошибка</param>
        public void OnPurchaseFailed(Product _product, PurchaseFailureReason _failureReason)
        {
            // m_product is not cleared here. It keeps the failed request until the next
            // BuyProductID or ProcessPurchase.
            OnPurchaseError(_product, _failureReason);
        }

        protected virtual void OnInit(bool _isInit, IStoreController _controller) // вызывается после загрузки и инициализации продуктов
        {
        }

        protected virtual void OnPurchaseConsumable(PurchaseEventArgs _args, int _idProductInt)
        {
        }
        protected virtual void OnPurchaseNonConsumable(PurchaseEventArgs _args, int _idProductInt)
        {
        }
        protected virtual void OnPurchaseSubscription(PurchaseEventArgs _args, int _idProductInt)
        {
        }

        protected virtual void OnPurchaseError(Product _product, PurchaseFailureReason _failureReason) // вызывается при ошибке выдачи покупки
        {
        }

        /// <summary>
        /// Silent unless overridden.
        /// </summary>
        protected virtual void OnLogMessage(string _logMessage) // вызывается для вывода лог-сообщения
        {
        }
    }
}
