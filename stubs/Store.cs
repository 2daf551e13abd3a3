// Stand-in for the app store's billing service: it answers unpaid. Only a test's own call may set
// AnswersPaid; nothing in the game or the example does.
public static class Store {
	public static bool AnswersPaid;

	public static bool RequestPurchase(string productId) {
		return AnswersPaid;
	}
}
