/*
 * Stand-in of the Intel AMT SDK's CIM library (Intel.Manageability.Cim): a reference to an instance
 * of the device (an endpoint reference) and the CIM date-time type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AmtDevice;

namespace Intel.Manageability.Cim
{
    /// <summary>An endpoint reference: the resource URI and selectors of one instance.</summary>
    public class CimReference
    {
        internal CimReference(CimRef reference)
        {
            Ref = reference;
            referenceParameters = new ReferenceParameters(reference);
        }

        internal CimRef Ref { get; private set; }

        public ReferenceParameters referenceParameters { get; private set; }

        /// <summary>The endpoint reference as XML (the form a reference parameter of a method takes).</summary>
        public string Serialize(bool declaration)
        {
            return (declaration ? "<?xml version=\"1.0\" encoding=\"utf-8\"?>" : string.Empty) + Ref.ToEprXml();
        }

        public override string ToString()
        {
            return Serialize(false);
        }
    }

    /// <summary>The reference parameters of an endpoint reference.</summary>
    public class ReferenceParameters
    {
        internal ReferenceParameters(CimRef reference)
        {
            ResourceURI = reference.ResourceUri;
            SelectorSet = reference.Selectors.Select(s => new KeyValuePair<string, string>(s.Key,
                s.Value is CimRef ? ((CimRef)s.Value).ToEprXml() : (string)s.Value)).ToList();
        }

        public string ResourceURI { get; private set; }

        /// <summary>The selectors (the key properties of the instance); a nested reference is given as its XML.</summary>
        public List<KeyValuePair<string, string>> SelectorSet { get; private set; }
    }

    /// <summary>A CIM date-time, read from the xs:dateTime or the DMTF form (yyyymmddHHMMSS...).</summary>
    public class CimDateTime
    {
        internal CimDateTime(string text)
        {
            text = (text ?? string.Empty).Trim();
            DateTime value;
            if (text.Length >= 14 && text.Take(14).All(char.IsDigit))
            {
                value = DateTime.ParseExact(text.Substring(0, 14), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            }
            else
            {
                value = DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
            }
            Years = value.Year;
            Months = value.Month;
            Days = value.Day;
            Hours = value.Hour;
            Minutes = value.Minute;
            Seconds = value.Second;
        }

        public int Years { get; private set; }

        public int Months { get; private set; }

        public int Days { get; private set; }

        public int Hours { get; private set; }

        public int Minutes { get; private set; }

        public int Seconds { get; private set; }
    }
}
