using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Intel.Manageability.Cim;
using Intel.Manageability.Cim.Typed;
using Intel.Manageability.WSManagement;

namespace Torritix.AMTPlugin.Execution.AMTUtils
{
    /// <summary>
    /// Finds the Intel(r) AMT and the managed host computer systems of a client and walks the
    /// CIM associations between instances, over the typed CIM classes. A failed request gives
    /// null (DiscoverIntelAMT also hands back the error text, in which "401" tells of refused
    /// credentials).
    /// </summary>
    public static class AssociationTraversalTypedUtils
    {
        private const String INSTANCE_INTEL_AMT = "Intel(r) AMT";
        private const String INSTANCE_MANAGED_SYSTEM = "ManagedSystem";

        /// <summary>
        /// Reference of the CIM_ComputerSystem "Intel(r) AMT"; null when the client cannot be
        /// reached or has none, with the reason in error.
        /// </summary>
        public static CimReference DiscoverIntelAMT(IWSManClient wsmanClient, out string error)
        {
            return DiscoverComputerSystem(wsmanClient, INSTANCE_INTEL_AMT, out error);
        }

        /// <summary>Reference of the CIM_ComputerSystem "ManagedSystem" (the host); null on failure.</summary>
        public static CimReference DiscoverManagedHost(IWSManClient wsmanClient)
        {
            string error;
            return DiscoverComputerSystem(wsmanClient, INSTANCE_MANAGED_SYSTEM, out error);
        }

        private static CimReference DiscoverComputerSystem(IWSManClient wsmanClient, string name, out string error)
        {
            error = string.Empty;
            try
            {
                CIM_ComputerSystem.CimKeys keys = new CIM_ComputerSystem.CimKeys();
                keys.Name = name;
                Collection<CIM_ComputerSystem> systems = CIM_ComputerSystem.Enumerate(wsmanClient, keys);
                if (systems.Count > 0)
                {
                    return systems[0].Reference;
                }
                error = "No CIM_ComputerSystem '" + name + "' found on " + wsmanClient.Connection.Host;
            }
            catch (WSManException e)
            {
                error = e.Message;
            }
            return null;
        }

        /// <summary>The first association of the class that refers to the instance, or null.</summary>
        public static CimBase GetAssociation(IWSManClient wsmanClient, CimReference reference, Type associationClass)
        {
            return First(EnumerateAssociations(wsmanClient, reference, associationClass));
        }

        /// <summary>The first instance of resultClass associated with the instance through associationClass, or null.</summary>
        public static CimBase GetAssociated(IWSManClient wsmanClient, CimReference reference, Type resultClass, Type associationClass)
        {
            return First(EnumerateAssociated(wsmanClient, reference, resultClass, associationClass));
        }

        /// <summary>The instances of resultClass associated with the instance through associationClass; null on failure.</summary>
        public static Collection<CimBase> EnumerateAssociated(IWSManClient wsmanClient, CimReference reference, Type resultClass, Type associationClass)
        {
            return EnumerateAssociated(wsmanClient, reference, resultClass, associationClass, null, null);
        }

        /// <summary>As above, keeping only the instances whose keys hold every key value given (all, when keys is null).</summary>
        public static Collection<CimBase> EnumerateAssociated(IWSManClient wsmanClient, CimReference reference, Type resultClass, Type associationClass,
            List<KeyValuePair<String, String>> keys)
        {
            Collection<CimBase> associated = EnumerateAssociated(wsmanClient, reference, resultClass, associationClass, null, null);
            if (associated == null || keys == null)
            {
                return associated;
            }
            return new Collection<CimBase>(associated.Where(instance =>
                keys.All(key => instance.Reference.referenceParameters.SelectorSet.Contains(key))).ToList());
        }

        /// <summary>
        /// The instances of resultClass associated with the instance through associationClass, the
        /// instance playing role and the result resultRole (either may be null for any); null on failure.
        /// </summary>
        public static Collection<CimBase> EnumerateAssociated(IWSManClient wsmanClient, CimReference reference, Type resultClass, Type associationClass,
            String role, String resultRole)
        {
            if (reference == null)
            {
                return null;
            }
            try
            {
                return CimBase.EnumerateAssociated(wsmanClient, reference, resultClass, associationClass, role, resultRole);
            }
            catch (WSManException)
            {
                return null;
            }
        }

        /// <summary>The association instances of associationClass that refer to the instance; null on failure.</summary>
        public static Collection<CimBase> EnumerateAssociations(IWSManClient wsmanClient, CimReference reference, Type associationClass)
        {
            if (reference == null)
            {
                return null;
            }
            try
            {
                return CimBase.EnumerateAssociations(wsmanClient, reference, associationClass, null);
            }
            catch (WSManException)
            {
                return null;
            }
        }

        private static CimBase First(Collection<CimBase> instances)
        {
            return instances != null && instances.Count > 0 ? instances[0] : null;
        }
    }
}
