/*
 * Stand-in for the Cyberon CeasrHL speech engine (CeasrHL.dll), which can't be had here.
 * It is not the engine and recognises nothing: it exports the calls that
 * Dormetro.LocalASR.Core.Cyberon.CeasrHLInterop makes, with their signatures, and answers them
 * with the engine's status codes. The engine's licence check stays in force: no licence can be
 * verified here, so CeasrHL_Init always refuses with the licence-failed status and hands out no
 * instance; every call on an instance then reports an illegal handle.
 * Built with gcc by Dormetro.LocalASR.Core.csproj into Cyberon/CeasrHL.dll (the name the code loads).
 */
#include <stddef.h>

#define CEASRHL_SUCCESS 0
#define CEASRHL_ERR_ILLEGAL_HANDLE (-10001)
#define CEASRHL_ERR_ILLEGAL_PARAM (-10002)
#define CEASRHL_ERR_LICENSE_FAILED (-10009)

void *CeasrHL_Init(const char *pszModelDir, const char *pszLicenseFile, const char *pszLogfile, int *pnErr)
{
    (void)pszLogfile;
    if (pnErr == NULL)
        return NULL;
    *pnErr = (pszModelDir == NULL || pszLicenseFile == NULL) ? CEASRHL_ERR_ILLEGAL_PARAM : CEASRHL_ERR_LICENSE_FAILED;
    return NULL;
}

int CeasrHL_Release(void *h) { (void)h; return CEASRHL_ERR_ILLEGAL_HANDLE; }

int CeasrHL_RecogStart(void *h) { (void)h; return CEASRHL_ERR_ILLEGAL_HANDLE; }

int CeasrHL_RecogStop(void *h) { (void)h; return CEASRHL_ERR_ILLEGAL_HANDLE; }

int CeasrHL_Add_Sample(void *h, const unsigned char *pbSample, int nNumSamples)
{
    (void)h; (void)pbSample; (void)nNumSamples;
    return CEASRHL_ERR_ILLEGAL_HANDLE;
}

int CeasrHL_Is_Start(void *h, int *pnErr)
{
    (void)h;
    if (pnErr != NULL)
        *pnErr = CEASRHL_ERR_ILLEGAL_HANDLE;
    return 0;
}

int CeasrHL_Is_Finish(void *h, int *pnErr)
{
    (void)h;
    if (pnErr != NULL)
        *pnErr = CEASRHL_ERR_ILLEGAL_HANDLE;
    return 0;
}

int CeasrHL_Get_Partial_Result(void *h, unsigned char *pszResultBuf, int nResultLen)
{
    (void)h; (void)pszResultBuf; (void)nResultLen;
    return CEASRHL_ERR_ILLEGAL_HANDLE;
}

int CeasrHL_Get_Final_Result(void *h, unsigned char *pszResultBuf, int nResultLen, int *pnStartTime, int *pnEndTime)
{
    (void)h; (void)pszResultBuf; (void)nResultLen;
    if (pnStartTime != NULL)
        *pnStartTime = 0;
    if (pnEndTime != NULL)
        *pnEndTime = 0;
    return CEASRHL_ERR_ILLEGAL_HANDLE;
}

int CeasrHL_Get_Final_Result_N(void *h, int *pnNumBest, unsigned char *pszResultBuf, int nResultLen, int *pnStartTime, int *pnEndTime)
{
    if (pnNumBest != NULL)
        *pnNumBest = 0;
    return CeasrHL_Get_Final_Result(h, pszResultBuf, nResultLen, pnStartTime, pnEndTime);
}

int CeasrHL_Set_EPD_Length(void *h, int nEPD) { (void)h; (void)nEPD; return CEASRHL_ERR_ILLEGAL_HANDLE; }

int CeasrHL_Get_EPD_Length(void *h) { (void)h; return CEASRHL_ERR_ILLEGAL_HANDLE; }
