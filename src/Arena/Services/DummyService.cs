/*
 * Implements IService with no backend. Authenticate sets a flag and calls back with success,
 * Invalidate clears the flag, and isAuthenticated reports it.
 */
using UnityEngine;
namespace Arena.Services
{
    public class DummyService : IService
    {
        private bool wasAuthenticated;
        public DummyService()
        {
        }

        public bool IsService(Arena.Services.Service service)
        {
            return service == Service.Dummy;
        }


        public void Authenticate(System.Action<bool, string> callback)
        {
            wasAuthenticated = true;
            // The callback runs before Authenticate returns, so callers must handle a synchronous
            // answer.
            callback(wasAuthenticated,"Succes");
            
        }

        public void Invalidate()
        {
            wasAuthenticated = false;
        }

        public bool isAuthenticated()
        {
            return wasAuthenticated;
        }

        public Arena.Services.Service ServiceType()
        {
            return Service.Dummy;
        }
    } 
}
