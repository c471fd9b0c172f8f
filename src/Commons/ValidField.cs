/*
 * Checks that the inputs of a mail send are present. Extension methods test a single string, an
 * array or a list. The three ValidFields overloads combine these checks for the sender display
 * name, recipients, subject and message, and return false at the first one that is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SendGridManager.Commons
{
   public static class ValidField
    {

        public static bool ValidString(this String strValue)
        {

            // Only null and empty count as invalid, so whitespace-only strings pass.
            return !String.IsNullOrEmpty(strValue);

        }

        public static bool ValidStringArray(this String[] strArrayValue)
        {

            // Any on a null array throws ArgumentNullException rather than returning false.
            return strArrayValue.Any();

        }


        public static bool ValidList<T>(this List<T> listValue)
        {

            return listValue.Any();

        }

        public static bool ValidFields(string displayNameFrom, string[] strTo, string strSubject, string strMessage)
        {
            if (!displayNameFrom.ValidString()) return  (false);
            if (!strTo.ValidStringArray()) return  (false);
            if (!strSubject.ValidString())  return  (false);
            if (!strMessage.ValidString()) return (false);
            return (true);
        }

        /// <summary>
        /// Generic over the element type, so only the list's emptiness is checked, not each
        /// recipient.
        /// </summary>
        public static bool ValidFields<T>(string displayNameFrom,List<T> toList, string strSubject, string strMessage)
        {
            if (!displayNameFrom.ValidString()) return (false);
            if (!toList.ValidList()) return (false);
            if (!strSubject.ValidString()) return (false);
            if (!strMessage.ValidString()) return (false);
            return (true);
        }

        public static bool ValidFields(string displayNameFrom, string strTo, string strSubject, string strMessage)
        {
            if (!displayNameFrom.ValidString()) return (false);
            if (!strTo.ValidString()) return (false);
            if (!strSubject.ValidString()) return (false);
            if (!strMessage.ValidString()) return (false);
            return (true);
        }
    }
}
