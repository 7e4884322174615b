using UnityEngine;
using UnityEngine.Purchasing;

namespace SyvaDor.Purchase
{
    /// <summary>
    /// Maps the three id arrays onto the store listener and passes each product's receipt state to
    /// the OnCheck hooks.
    /// </summary>
    public class YPurchaseCore: YPurchaseListener
    {
        /// <summary>
        /// Инициализации. Должна быть вызвана в дочернем классе один раз. 
        /// В инициализацию передаются массивы идентификаторов покупкок. 
        /// В случае не использования передать пустой массив
        /// </summary>
        /// <param name="_idsConsumable">Массив id-шников покупок типа Consumable</param>
        /// <param name="_idsNonConsumable">Массив id-шников покупок типа NonConsumable</param>
        /// <param name="_idsSubscription">Массив id-шников покупок типа Subscription</param>
        protected void Init(string[] _idsConsumable, string[] _idsNonConsumable, string[] _idsSubscription)
        {
            // Stored before InitPurchages, which reads all three arrays to register products, so
            // none of them may be null.
            mm_productIDConsumable = _idsConsumable;
            mm_productIDNonConsumable = _idsNonConsumable;
            mm_productIDSubscription = _idsSubscription;

            // Does nothing when a store controller already exists, because that field is static
            // and shared.
            InitPurchages(); // вызывается инициализация
        }


        /// <summary>
        /// Вызывается после загрузки продуктов
        /// </summary>
        /// <param name="_isInit"></param>
        /// <param name="_controller"></param>
        protected override void OnInit(bool _isInit, IStoreController _controller) // вызывается после загрузки и инициализации продуктов
        {
            OnLogMessage("YPurchase created... v_1.0.5" );

            // On failure the controller is null and no OnCheck hook runs.
            if (_isInit)
            {
                // Загружаем данные по ключам
                // Тип покупки Consumable
                for (int i = 0; i < mm_productIDConsumable.Length; i++)
                {
                    // The index passed is the position in the matching array, the same index
                    // BuyConsumable(int) takes.
                    OnCheckConsumable(i, CheckStatusPurchases(mm_productIDConsumable[i]) ? true: false, _controller);
                }
                // Тип покупки NonConsumable
                for (int i = 0; i < mm_productIDNonConsumable.Length; i++)
                {
                    OnCheckNonConsumable(i, CheckStatusPurchases(mm_productIDNonConsumable[i]) ? true : false, _controller);
                }
                // Тип покупки Subscription
                for (int i = 0; i < mm_productIDSubscription.Length; i++)
                {
                    // For subscriptions the flag likewise only tells whether a receipt exists. No
                    // expiry is checked.
                    OnCheckSubscription(i, CheckStatusPurchases(mm_productIDSubscription[i]) ? true : false, _controller);
                }
            }
        }


        /// <summary>
        /// Вызывается при загрузке покупок типа Consumable
        /// </summary>
        /// <param name="_index">Индекс покупки в списке покупок</param>
        /// <param name="_isOpen">Статус покупки (Куплен/Не куплен)</param>
        /// <param name="_controller">Контроллер</param>
        protected virtual void OnCheckConsumable(int _index, bool _isOpen, IStoreController _controller) // вызывается при загрузке покупок типа Consumable. 
        { }

        /// <summary>
        /// Вызывается при загрузке покупок типа NonConsumable
        /// </summary>
        /// <param name="_index">Индекс покупки в списке покупок</param>
        /// <param name="_isOpen">Статус покупки (Куплен/Не куплен)</param>
        /// <param name="_controller">Контроллер</param>
        protected virtual void OnCheckNonConsumable(int _index, bool _isOpen, IStoreController _controller) // вызывается при загрузке покупок типа NonConsumable
        { }

        /// <summary>
        /// Вызывается при загрузке покупок типа Subscription
        /// </summary>
        /// <param name="_index">Индекс покупки в списке покупок</param>
        /// <param name="_isValidNow">Статус покупки (Куплен/Не куплен)</param>
        /// <param name="_controller">Контроллер</param>
        protected virtual void OnCheckSubscription(int _index, bool _isValidNow, IStoreController _controller) // вызывается при загрузке покупок типа Subscription.
        { }

        /// <summary>
        /// Вызывается при отработке рестора
        /// </summary>
        public void RestorePurchases()
        {
            // Restores only on iPhone and macOS players after initialization. Elsewhere it just
            // logs.
            base.RestorePurchases();
        }


        /// <summary>
        /// Вызывает покупку покупки типа Consumable
        /// </summary>
        /// <param name="_idProductConsumable">Индекс покупки в списке</param>
        /// <returns></returns>
        public bool BuyConsumable(int _idProductConsumable)
        {
            // The index must be within the array. The return value is always true and says nothing
            // about success; the outcome arrives later through ProcessPurchase or
            // OnPurchaseFailed.
            BuyProductID(mm_productIDConsumable[_idProductConsumable].ToString(), _idProductConsumable);

            return true;
        }
        /// <summary>
        /// Вызывает покупку покупки типа Consumable
        /// </summary>
        /// <param name="_idProductConsumable">Строковый идентификатор покупки</param>
        /// <param name="_idProductConsumableInt">Индекс покупки в списке</param>
        /// <returns></returns>
        protected bool BuyConsumable(string _idProductConsumable, int _idProductConsumableInt)
        {
            // The id and the index must name the same product, since the index is what the
            // purchase hooks receive.
            BuyProductID(_idProductConsumable, _idProductConsumableInt);

            return true;
        }

        /// <summary>
        /// Вызывает покупку покупки типа NonConsumable
        /// </summary>
        /// <param name="_idProductNonConsumable">Индекс покупки в списке</param>
        /// <returns></returns>
        public bool BuyNonConsumable(int _idProductNonConsumable)
        {
            BuyProductID(mm_productIDNonConsumable[_idProductNonConsumable].ToString(), _idProductNonConsumable);

            return true;
        }
        /// <summary>
        /// Вызывает покупку покупки типа NonConsumable
        /// </summary>
        /// <param name="_idProductNonConsumable">Строковый идентификатор покупки</param>
        /// <param name="_idProductNonConsumableInt">Индекс покупки в списке</param>
        /// <returns></returns>
        protected bool BuyNonConsumable(string _idProductNonConsumable, int _idProductNonConsumableInt)
        {
            BuyProductID(_idProductNonConsumable, _idProductNonConsumableInt);

            return true;
        }

        /// <summary>
        /// Вызывает покупку покупки типа Subscription
        /// </summary>
        /// <param name="_idProductSubscription">Индекс покупки в списке</param>
        /// <returns></returns>
        public bool BuySubscription(int _idProductSubscription)
        {
            BuyProductID(mm_productIDSubscription[_idProductSubscription].ToString(), _idProductSubscription);

            return true;
        }
        /// <summary>
        /// Вызывает покупку покупки типа Subscription
        /// </summary>
        /// <param name="_idProductSubscription">Строковый идентификатор покупки</param>
        /// <param name="_idProductSubscriptionInt">Индекс покупки в списке</param>
        /// <returns></returns>
        protected bool BuySubscription(string _idProductSubscription, int _idProductSubscriptionInt)
        {
            BuyProductID(_idProductSubscription, _idProductSubscriptionInt);

            return true;
        }
    }
}
