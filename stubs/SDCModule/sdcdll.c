/* Stands in for SDCDll.dll, the native core of the SDCModule SDK that its host's log support calls:
   PermitLog sets which log channels the engine may write (0: none); SDCModule reads the setting back with
   GetPermittedLog. Built into libSDCDll.so by SDCModule.csproj. */
static unsigned int permitted = 0xFFFFFFFFu;

void PermitLog(unsigned int logFlag)
{
    permitted = logFlag;
}

unsigned int GetPermittedLog(void)
{
    return permitted;
}
