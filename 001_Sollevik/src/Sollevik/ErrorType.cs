/*
 * Integer error codes that are compared with Error.Code. Most fall in blocks of one hundred: 100xx
 * bad input or tokens, 101xx lookup and authentication state, 102xx missing request identifiers,
 * 103xx update conflicts, 104xx purchase receipts and 200xx service dispatch. DuplicateEntry,
 * Timeout, Server and UserCancel lie outside these blocks. MockService treats UserCancel as a
 * cancellation rather than an error.
 */
using System;

namespace Sollevik
{
  public class ErrorType
  {
    public const Int32 InvalidParameters = 10000;
    public const Int32 InvalidCredentials = 10001;
    public const Int32 InvalidSession = 10002;
    public const Int32 InvalidAccountRecoveryToken = 10003;
    public const Int32 InvalidEmailValidationToken = 10004;
    public const Int32 InvalidSnsCredential = 10005;

    public const Int32 NotFound = 10100;
    public const Int32 NotLoadedYet = 10101;
    public const Int32 NotAuthenticated = 10102;
    public const Int32 NotAuthorized = 10103;

    public const Int32 MissingAppIdOrPlatform = 10200;
    public const Int32 MissingSessionId = 10201;
    public const Int32 MissingDeviceToken = 10202;

    public const Int32 NothingToUpdate = 10300;
    public const Int32 AlreadyExists = 10301;
    public const Int32 DuplicateEntry = 23000;

    public const Int32 InvalidReceipt = 10401;
    public const Int32 InvalidProduct = 10402;
    public const Int32 AlreadyProcessedTransaction = 10403;

    public const Int32 ServiceNotFound = 20000;
    public const Int32 MethodNotFound = 20001;

    public const Int32 InvalidModel = 20003;

    public const Int32 Timeout = -1001;
    public const Int32 Server = 500;

    public const Int32 UserCancel = 123456789;
  }
}
