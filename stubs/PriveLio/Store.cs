// Replacement for PriveLio's store: the billing client of the shop, the same one as the context's.
namespace PriveLio
{
	public static class Store
	{
		public static UncleBill UncleBill
		{
			get { return Context.UncleBill; }
		}
	}
}
