/*
 * Turns store product info from the IAP layer into product objects, taking the numeric ID from the
 * first slot of the product's Info and copying the store's id, name, description, price and
 * currency code. The base Type throws NotSupportedException unless a subclass overrides it.
 * MoneyProductData reports Coin and carries a bonus, a first-purchase flag and a gold amount, set
 * from a separate info array. When a purchase completes, a money product clears its first-purchase
 * flag.
 */
using Common.Settings;
using Engine;
using Engine.GameDatas;
using Engine.IAP;
using System;
using EngineU5;

namespace Common.Data
{
    public class UpdateIAPEvent : BaseEvent<UpdateIAPType>
    {
    }

    public class ProductData
    {
        #region Open

        public ProductData(IAPProductStruct productStruct)
        {
            // Info[0] must hold a number, because it is cast straight to int.
            ID = (int)productStruct.Info[0];
            BundleId = productStruct.Id;
            Name = productStruct.Name;
            Description = productStruct.Description;
            Price = productStruct.Price;
            CurrencyCode = productStruct.CurrencyCode;
        }

        public virtual PaymentType Type
        {
            get { throw new NotSupportedException("must override ProductData.Type"); }
        }

        public int ID
        {
            get;
            private set;
        }

        public string BundleId
        {
            get;
            private set;
        }

        public string Name
        {
            get;
            private set;
        }

        public string Description
        {
            get;
            private set;
        }

        public string Price
        {
            get;
            private set;
        }

        public string CurrencyCode
        {
            get;
            private set;
        }

        public virtual void OnPurchaseComplete()
        {
        }

        #endregion
    }

    public class MoneyProductData : ProductData
    {
        public MoneyProductData(IAPProductStruct productStruct) : base(productStruct)
        {
        }

        public override PaymentType Type
        {
            get { return PaymentType.Coin; }
        }

        public int BonusPercent
        {
            get;
            private set;
        }

        public bool IsFirst
        {
            get;
            private set;
        }

        public double GoldNum
        {
            get;
            private set;
        }

        /// <summary>
        /// The array is positional, and index 0 is skipped because it holds the ID read by the
        /// constructor. Example: [id, 20, true, 5000] gives BonusPercent 20, IsFirst true and
        /// GoldNum 5000.
        /// </summary>
        public void SetData(Json info)
        {
            BonusPercent = (int)info[1];
            IsFirst = (bool)info[2];
            GoldNum = (double)info[3];
        }

        public void RestFirst()
        {
            IsFirst = false;
        }

        /// <summary>
        /// Once cleared, IsFirst stays false until SetData sets it again.
        /// </summary>
        public override void OnPurchaseComplete()
        {
            if (IsFirst)
            {
                RestFirst();
            }
        }
    }
}
