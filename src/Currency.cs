/*
 * Serializable record of a currency kind and an amount. The Quantity setter turns negatives into
 * 0, and the constructor goes through that setter, so new Currency(type, -5) stores 0.
 */
using System;

using UnityEngine;

namespace Solitaire
{ 
    [Serializable]
    public class Currency
    {
        [SerializeField] CurrencyTypes type;
        [SerializeField] private int quantity;

        //Геттеры и Сеттеры
        public CurrencyTypes Type { get { return type; } set { type = value; } }
        public int Quantity { get { return quantity; } set { if (value < 0) value = 0; quantity = value; } }

        public Currency() { }
        public Currency(CurrencyTypes type, int quantity)
        {
            Type = type;
            Quantity = quantity;
        }
    }
}
