namespace Dart.GameApp
{
	using System.Collections.Generic;
	using System.Globalization;
	
	/// <summary>
	/// 인앱 결제 상품을 준비한다. (ProductSpecManager의 상품 목록)
	/// 스토어에 연결하지 않으므로 결제는 하지 않고, 화면에 보일 가격만 정해 둔다.
	/// </summary>
	public static class PurchaseManager
	{
		// #. Static Field
		// HACK : Money와 같이, UI폰트에 원화 기호가 없어 원화 기호 자리에 \ 를 쓴다.
		private		const		string								cLocalCurrency		= "\\";
		
		public static void	InitializePurchaseManager()
		{
			List<ProductSpec>	specs	= ProductSpecManager.GetSpecs();
			
			// 스토어에서 받은 현지 통화 가격이 없으니 원화 가격을 보여준다. (예: \1,000)
			for (int i = 0; i < specs.Count; i++)
			{
				specs[i].SetUiPrice(FormatLocalPrice(specs[i].mPrice));
			}
		}
		
		/// <summary>
		/// Parses the price as an invariant integer and adds thousands separators, so "1000"
		/// becomes "\1,000". Text that is not an integer is shown unchanged after the symbol.
		/// </summary>
		private static string	FormatLocalPrice(string price)
		{
			int		won;
			
			if (int.TryParse(price, NumberStyles.Integer, CultureInfo.InvariantCulture, out won))
			{
				return cLocalCurrency + won.ToString("#,0", CultureInfo.InvariantCulture);
			}
			
			return cLocalCurrency + price;
		}
	}
}
