/*
 * Declares four shared static string-to-integer dictionaries; none is created here, so each is
 * null until assigned elsewhere.
 */
using System.Collections.Generic;

    class FieldNames
    {
      internal static Dictionary< string , int> FirstMap ;
       internal    static Dictionary< string , int> SecondMap ;
        internal  static Dictionary< string , int> ThirdMap ;
        internal static Dictionary< string , int> FourthMap ;
    }
