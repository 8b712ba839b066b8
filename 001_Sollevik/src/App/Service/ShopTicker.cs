/*
 * A ticker text with its type and its start and end dates.
 */
using System;

namespace App.Service
{
	public class ShopTicker
	{
		public string type;
		public DateTime start_date;
		public DateTime end_date;
		public string ticker_text;
	}
}
