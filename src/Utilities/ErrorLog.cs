/*
 * Its constructor always throws a new Exception that carries the message and wraps the given
 * exception.
 */
using System;
using DatabaseInteraction;
using EnterpriseManager;

namespace Utilities
{
    public class ErrorLog
    {
        public ErrorLog(Exception e, string message)
        {
            throw new Exception(message, e);
        }

    }
}
