/*
 * Holds one store product's details behind IProductDetails. The fields are public and the class is
 * serializable, so serializers can fill it by field name. The properties expose the fields
 * read-only. PriceValue returns the micros amount unscaled: 990000 micros gives 990000.0.
 */
using System;
using UnityEngine;

namespace jalnemex.core.commerce
{
    [System.Serializable]
    public class ProductDetails : IProductDetails
    {
		public string productId;
		public string type;
		public string price;
		public long price_amount_micros;
		public string price_currency_code;
		public string title;
		public string description;
		
		public string ProductId
		{
			get 
			{
				return productId;
			}
		}

		public string Title
		{
			get 
			{
				return title;
			}
		}
		
		public string Description
		{
			get 
			{
				return description;
			}
		}
		
		public string Currency
		{
			get 
			{
				return price_currency_code;
			}
		}
		
		public double PriceValue
		{
			get 
			{
				return price_amount_micros;
			}
		}
		
		public string PriceText
		{
			get 
			{
				return price;
			}
		}
		
		public override string ToString ()
		{
			return "product id = "+ productId + " :: title = "+ title + " :: price text = " + price;
		}
    }
}
