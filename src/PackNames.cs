/*
 * Holds level-pack display names as a public static string array, written in upper case, with an
 * embedded newline splitting most names over two lines.
 */
using UnityEngine;

public class PackNames {

	/// <summary>
	/// Forty-eight names reached by position, so index 0 is MORTARBOARD CAP and index 47 is SCEPTRE
	/// AND ORB, and inserting a name shifts every later one. Blank lines between groups add no
	/// entries. DREAMCATCHER alone has no line break. The field is not readonly, so any code can
	/// replace the array.
	/// </summary>
	public static string[] kPackNames = new string[]{
        "MORTARBOARD\nCAP",
        "EAGLE\nFEATHER",
        "SONOROUS\nHORN",
        
        "HALLOWEEN\nPUMPKIN",
        "DAZZLING\nCRYSTAL",
        "DATURA\nMUSHROOM",
        
        "BARBED\nROSE",
        "ANCIENT\nRUNES",
        "MAGIC\nRING",
        "JINGLY\nBELLS",
        
        "TALKING\nGOLDFISH",
        "TIME-TURNER\nSANDGLASS",
        "SACRED\nBOOK",
        
        "KING'S\nCROWN",
        "FROG\nPRINCE",
        "SACRAL\nCANDLES",
        
        "MELLOW\nCHERRIES",
        
        "MAPLE\nLEAF",
        "ADAMANT\nACORNS",
        "RICH\nRASPBERRY",
        
        "JUGGLER'S\nHAT",
        
        "WOODEN\nPOUNDER",
        "POT OF\nGOLD",
        
        "WISHING\nCAKE",
        "WITCHING\nSHELL",
        
        "CRYSTAL\nBALL",
        "POTION\nFLASK",
        
        "QUATREFOIL\nCLOVER",
        "VIRTUOUS\nGLASS",
        "EXCALIBUR\nSWORD",
            
        "LUCKY\nHORSESHOE",
        
        "ANTIQUE\nBANGLE",
        
        "POISONED\nAPPLE",
        
        "SACRED\nGRAIL",
        "GENIE\nLAMP",
        
        "WISE\nOWL",
        "PRIMEVAL\nTOTEM",
        
        "DREAMCATCHER",
        
        
        "ANCIENT\nPYRAMIDS",
        "SPIRITED\nHATCHETS",
        "STRIKING\nCROSSBOW",
        
        "VIKING'S\nHELMET",
        
        "PAGAN\nIDOL",
        
        "CHARMED\nAMULET",
        
        "BRIMMED\nMUG",

        "AZTEC\nSHRINE",
        
        "UNBREACHED\nSHIELD",

        "SCEPTRE\nAND ORB"
    };
}
