/*
 * Attribute that attaches a settable display name to the member it marks.
 */
using System;

namespace TeldaLio.Utilites.Attributes
{
   public class DisplayAttribute : Attribute
    {
       public string Name { get; set; }
    }
}
