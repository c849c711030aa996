namespace LandeLor.Net
{
	/// <summary>
	/// Result code at the head of every reply: 0 is success, a negative value an error (the
	/// message shown for it is SV_RESP_CODE_&lt;value&gt;).
	/// Numbering: -1 is the client's own code (no request was sent); -100 to -103 are the auth
	/// "CL" codes, numbered as named; the server's errors go in blocks of 10000 by kind:
	/// -10000 protocol and versions, -20000 auth, -30000 database, -40000 request and session,
	/// -50000 server, -80000 text checks (StatusScene shows SV_RESP_CODE_-80000 for a refused
	/// comment, as the server does for a refused name).
	/// </summary>
	public enum ResponseCode : long
	{
		Ok = 0,

		// Client side: no saved auth id, so no login was sent.
		NoAuthId = -1,

		// Auth: client state codes. 103 moves the client to staging (tester).
		ERROR_CL_CODE_100 = -100,
		ERROR_CL_CODE_101 = -101,
		ERROR_CL_CODE_102 = -102,
		ERROR_CL_CODE_103 = -103,

		// Protocol and versions.
		ERROR_APP_VERSION = -10001,
		ERROR_MST_VERSION = -10002,
		ERROR_CLIENT_VERSION = -10003,
		ERROR_SERVER_MAINTENANCE = -10010,

		// Auth.
		ERROR_AUTH_ACCOUNT = -20001,
		ERROR_AUTH_LVL_FAILED = -20002,			// the licence check did not verify
		ERROR_AUTH_INVALID_LICENSE = -20003,	// the licence data is not valid
		ERROR_NOT_FIRST_LOGIN = -20004,
		ERROR_YOU_ARE_BANNED = -20005,

		// Database.
		ERROR_DB_SQL_ERROR = -30001,
		ERROR_DB_CONNECT_ERROR = -30002,

		// Request and session.
		ERROR_REQUEST_ILLEGAL = -40001,
		ERROR_REQUEST_NOTFOUND = -40002,
		ERROR_SESSION_TIMEOUT = -40011,
		ERROR_SESSION_NOTFOUND = -40012,

		// Server.
		ERROR_SERVER_ERROR = -50001,

		// Text checks: a name or comment with a refused word.
		ERROR_AUTH_NGWORD = -80000,
	}
}
