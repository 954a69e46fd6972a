/*
 * Logs in the account that the platform's app id belongs to. It is CreateAccountCommand's sibling:
 * the same parameters (the app id as password and cpa) and the same result.account, which fills
 * Account.instance, sent as "General/login".
 */
using UnityEngine;

public class AccountLoginCommand : CreateAccountCommand
{
		public AccountLoginCommand (string loginName, string appid, string appid2, CompleteDelegate completeDelegate, ErrorDelegate errorDelegate)
			: base (loginName, SystemInfo.deviceUniqueIdentifier, appid, appid2, completeDelegate, errorDelegate)
		{
				actionName = "General/login";
		}
}
