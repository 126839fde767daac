/*
 * Collects static helpers that each throw an exception derived from SystemException with a fixed
 * message prefix; none of them returns normally. Overloads taking a LeaderboardType, Service or
 * int turn the argument into text with ToString and delegate to the string version. Callers
 * therefore get the same message whichever form they pass.
 */
using System;
using Arena.Services;
namespace Arena
{
    public class PellaLixExsceptions
    {
        public PellaLixExsceptions()
        {
        }

        public static void NoConnectionException()
        {
            throw new SystemException("There seems to be no internet connection present!");
        }
        public static void ServiceNotSupportedException(LeaderboardType type)
        {
            ServiceNotSupportedException(type.ToString());
        }
        public static void ServiceNotSupportedException(Arena.Services.Service type)
        {
            ServiceNotSupportedException(type.ToString());
        }
        public static void ServiceNotSupportedException(string service)
        {
            // This is the only helper that throws PlatformNotSupportedException; the others throw
            // a plain SystemException.
            throw new PlatformNotSupportedException("The specified platform is not supported: " + service);
        }

        public static void NotLoggedInToServiceExceptions(LeaderboardType type)
        {
            NotLoggedInToServiceExceptions(type.ToString());
        }
        public static void NotLoggedInToServiceExceptions(Service type)
        {
            NotLoggedInToServiceExceptions(type.ToString());
        }
        public static void NotLoggedInToServiceExceptions(string service)
        {
            throw new SystemException("The user is not logged into the service: " + service);
        }
        public static void RequestNotSendException(string error)
        {
            throw new SystemException("Request could not be send, error: "+ error);
        }  
        public static void PropertyNotSetException(int propertyID)
        {
            PropertyNotSetException(propertyID.ToString());
        }
        public static void PropertyNotSetException(string propertyID)
        {
            throw new SystemException("Required property not set: " + propertyID );
        }
    }
}
