/*
 * Wraps a single 16-bit integer, Commentforquery, in a property backed by a private field, with no
 * range check.
 */
using System;

namespace ObroZa.Models
{
   public class Comment
    {
        private Int16 _Commentforquery;
        public Int16 Commentforquery
        {
            get
            {
                return _Commentforquery;
            }
            set
            {
                _Commentforquery=value;
            }
        }
    }
}
