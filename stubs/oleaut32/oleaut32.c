/* Stands in for oleaut32.dll's BSTR functions the bridges call (040: SysFreeString when a CComBSTR takes a new
   string). The BSTRs here are Mono's (Marshal.StringToBSTR): the text follows a 4-byte length in one block from
   the C heap, so freeing one frees that block, as Mono's Marshal.FreeBSTR does. */
#include <stdlib.h>

void SysFreeString(unsigned short* bstr)
{
    if (bstr) free((char*)bstr - 4);
}
