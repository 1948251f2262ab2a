/*
 * Carries the outcome of a purchase: an error code and message, or the bought item instance and
 * the resulting balance.
 */
using PlayFab.ClientModels;

public class PurchaseObject {
    public enum ErrorType {
        None,
        NotFound,
        InsufficientLevel,
        InsufficientFunds,
        WrongParameter = 10
    }
    public ErrorType Error;
    public string ErrorMessage;

    public ItemInstance Result;
    public int Balance;
}
