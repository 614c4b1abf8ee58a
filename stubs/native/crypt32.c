/*
 * Stand-in for crypt32.dll (Windows' certificate stores). Only what SmartCardUtilities calls: CertOpenStore,
 * CertEnumCertificatesInStore, CertCloseStore. The user's personal store ("MY") is empty: Mono cannot take a
 * certificate as a native CERT_CONTEXT handle (X509Certificate(IntPtr) throws PlatformNotSupportedException), so a
 * store with certificates would only end the Windows plug-in's login with an error.
 */
#include <stdint.h>
#include <stddef.h>

static int store;

void *CertOpenStore(int32_t provider, int32_t encodingType, int32_t cryptProvider, int32_t flags, const void *name)
{
    (void)provider; (void)encodingType; (void)cryptProvider; (void)flags; (void)name;
    return &store;
}

const void *CertEnumCertificatesInStore(void *hStore, const void *previous) { (void)hStore; (void)previous; return NULL; }

int32_t CertCloseStore(void *hStore, int32_t flags) { (void)hStore; (void)flags; return 1; }
