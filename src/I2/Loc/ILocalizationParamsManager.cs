/*
 * Declares a lookup that returns the text value for a named parameter.
 */
using UnityEngine;

namespace I2.Loc
{
    public interface ILocalizationParamsManager
    {
        string	GetParameterValue ( string Param );
    }
}
