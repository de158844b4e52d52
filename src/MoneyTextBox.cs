using System;
using System.ComponentModel;

namespace LanraZo.Web
{
	/// <summary>
	/// Text box for money amounts. The browser reformats the text on blur, and Money reads it back
	/// as a decimal.
	/// </summary>
	public class MoneyTextBox : System.Web.UI.WebControls.TextBox
	{
		/// <summary>
		/// Display the money symbol.
		/// </summary>
		[System.ComponentModel.Category("Behavior"), System.ComponentModel.Description("Show the money symbol."), System.ComponentModel.Bindable(true), DefaultValue(false)]
		public bool ShowSymbol
		{
			get{return _ShowSymbol;}
			set{_ShowSymbol = value;}
		}

		/// <summary>
		/// Show cents (x.00, x.50, etc.).  If not set, text will be in whole dollars only.
		/// </summary>
		[System.ComponentModel.Category("Behavior"), System.ComponentModel.Description("Show the cents."), System.ComponentModel.Bindable(true), DefaultValue(true)]
		public bool ShowCents
		{
			get{return _ShowCents;}
			set{_ShowCents = value;}
		}

		/// <summary>
		/// Allow negative amounts.
		/// </summary>
		[System.ComponentModel.Category("Behavior"), System.ComponentModel.Description("Allow negative numbers."), System.ComponentModel.Bindable(true), DefaultValue(false)]
		public bool AllowNegative
		{
			get{return _AllowNegative;}
			set{_AllowNegative = value;}
		}

		/// <summary>
		/// Maximum amount.
		/// </summary>
		[System.ComponentModel.Category("Behavior"), System.ComponentModel.Description("Maximum allowed value."), System.ComponentModel.Bindable(true), DefaultValue(typeof(decimal), "999999.99")]
		public decimal MaxValue
		{
			get{return _MaxValue;}
			set{_MaxValue = value;}
		}

		/// <summary>
		/// Converts a monetary value to a string
		/// </summary>
		/// <param name="value"></param>
		/// <param name="showCents">Show .00 in output</param>
		/// <param name="showSymbol">Show money symbol in output</param>
		/// <returns></returns>
		public static string MoneyToString(decimal value, bool showCents, bool showSymbol)
		{
			// The symbol format wins over showCents. "c" follows the current culture, so its cents
			// come from the culture.
			if (showSymbol)
				return value.ToString("c");
			else if (showCents)
				return value.ToString("#,#0.00");
			else
				return value.ToString("#,0");
		}
		public static string MoneyToString(decimal value, bool showCents) {return MoneyToString(value, showCents, false);}
		public static string MoneyToString(decimal value) {return MoneyToString(value, false, false);}
		public static string MoneyToString(object value, bool showCents, bool showSymbol)
		{
			// Null and DBNull are shown as zero rather than throwing.
			if (value == null || Convert.IsDBNull(value))
				return MoneyToString(0M, showCents, showSymbol);
			else
				return MoneyToString(Convert.ToDecimal(value), showCents, showSymbol);
		}
		public static string MoneyToString(object value, bool showCents) {return MoneyToString(value, showCents, false);}
		public static string MoneyToString(object value) {return MoneyToString(value, false, false);}

		/// <summary>
		/// Returns number only of text property.  Removes $ and , from amount.  
		/// Assigning to this will set the text property to the amount.
		/// </summary>
		public decimal Money
		{
			get
			{
				// Keeps only digits and dots, plus '-' when AllowNegative is set, which also reads
				// '(' as '-', so "($5.00)" reads as -5. For example, "$1,234.50" reads as 1234.50.
				// Text with no such characters, or that is no number such as "1.2.3", reads as 0.
				System.Text.StringBuilder rs = new System.Text.StringBuilder();

				string money = this.Text.ToUpper();

				foreach(char c in money)
				{
					if (('0' <= c && c <= '9') || c == '.'  || (c == '-' && _AllowNegative == true))
						rs.Append(c);
					else if (c == '(' && _AllowNegative == true)
						rs.Append('-');
				}

				decimal amount;
				if (rs.Length == 0 || !decimal.TryParse(rs.ToString(), out amount))
					return 0M;
				else
					return amount;
			}
			set
			{
				// The text is formatted with this control's ShowCents and ShowSymbol flags, so the
				// text may not round-trip through Money exactly.
				this.Text = MoneyTextBox.MoneyToString(value, _ShowCents, _ShowSymbol);
			}
		}

		public void SetTextToMoney(object value)
		{
			this.Text = MoneyTextBox.MoneyToString(value, _ShowCents, _ShowSymbol);
		}

		private bool _ShowSymbol = false;
		private bool _ShowCents = true;
		private bool _AllowNegative = false;
		private decimal _MaxValue = 999999.99M;

		protected override void OnPreRender(EventArgs e)
		{
			// The key makes ClientScriptManager emit the include once per page, even with several
			// boxes.
			Page.ClientScript.RegisterClientScriptInclude(@"LanraZo.Web.Common", Page.ClientScript.GetWebResourceUrl(GetType(), @"LanraZo.Web.Common.js"));
			// The flags go to the script as lowercase "true" or "false" so they are valid
			// JavaScript literals.
			Attributes["onBlur"] = "javascript:MoneyTextBoxFormat(this," + _ShowCents.ToString().ToLower() + "," + _ShowSymbol.ToString().ToLower() + "," + _AllowNegative.ToString().ToLower() +")";
			string maxlenValue = MoneyTextBox.MoneyToString(_MaxValue, _ShowCents, _ShowSymbol);
			// MaxLength is the width of MaxValue as formatted. The default 999999.99 with cents
			// gives "999,999.99", which is 10 characters, or 11 when a minus sign is allowed.
			this.MaxLength = maxlenValue.Length + (this._AllowNegative? 1:0);


    		base.OnPreRender(e);
		}
	}
}
