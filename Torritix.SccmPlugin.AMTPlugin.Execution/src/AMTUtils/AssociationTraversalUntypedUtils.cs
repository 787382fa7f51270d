using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Intel.Manageability.Cim;
using Intel.Manageability.Cim.Untyped;
using Intel.Manageability.WSManagement;

namespace Torritix.SccmPlugin.AMTPlugin.Execution.AMTUtils
{
    /// <summary>
    /// Walks the CIM associations between instances of a client over the untyped CIM classes, for
    /// classes named by string. A failed request throws WSManException, except in
    /// DiscoverManagedHost, which gives null.
    /// </summary>
    public static class AssociationTraversalUntypedUtils
    {
        private const String CLASS_COMPUTER_SYSTEM = "CIM_ComputerSystem";
        private const String INSTANCE_MANAGED_SYSTEM = "ManagedSystem";

        /// <summary>Reference of the CIM_ComputerSystem "ManagedSystem" (the host); null on failure.</summary>
        public static CimReference DiscoverManagedHost(IWSManClient wsmanClient)
        {
            try
            {
                CimObject.CimKeys keys = new CimObject.CimKeys();
                keys.cimKeys.Add(new Key("Name", INSTANCE_MANAGED_SYSTEM));
                Collection<CimObjectReferencePair> systems = CimObject.Enumerate(wsmanClient, CLASS_COMPUTER_SYSTEM, keys);
                return systems.Count > 0 ? systems[0].cimReference : null;
            }
            catch (WSManException)
            {
                return null;
            }
        }

        /// <summary>The instances of resultClass associated with the instance through associationClass.</summary>
        public static Collection<CimObjectReferencePair> EnumerateAssociated(IWSManClient wsmanClient, CimReference reference,
            String resultClass, String associationClass)
        {
            return CimObject.EnumerateAssociated(wsmanClient, reference, resultClass, associationClass, null, null);
        }

        /// <summary>As above, keeping only the instances that hold every selector value given.</summary>
        public static Collection<CimObjectReferencePair> EnumerateAssociated(IWSManClient wsmanClient, CimReference reference,
            String resultClass, String associationClass, List<KeyValuePair<String, String>> selectors)
        {
            Collection<CimObjectReferencePair> associated = EnumerateAssociated(wsmanClient, reference, resultClass, associationClass);
            if (selectors == null)
            {
                return associated;
            }
            return new Collection<CimObjectReferencePair>(associated.Where(pair =>
                selectors.All(selector => pair.cimObject.GetField(selector.Key).Contains(selector.Value))).ToList());
        }

        /// <summary>The association instances of associationClass that refer to the instance.</summary>
        public static Collection<CimObjectReferencePair> EnumerateAssociations(IWSManClient wsmanClient, CimReference reference,
            String associationClass)
        {
            return CimObject.EnumerateAssociations(wsmanClient, reference, associationClass, null);
        }

        /// <summary>The first instance of resultClass associated with the instance through associationClass; an empty pair when none.</summary>
        public static CimObjectReferencePair GetAssociated(IWSManClient wsmanClient, CimReference reference,
            String resultClass, String associationClass)
        {
            Collection<CimObjectReferencePair> associated = EnumerateAssociated(wsmanClient, reference, resultClass, associationClass);
            return associated.Count > 0 ? associated[0] : new CimObjectReferencePair(null, null);
        }
    }
}
