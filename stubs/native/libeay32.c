/*
 * Stand-in for libeay32.dll (OpenSSL's crypto library on Windows), with the FIPS functions that the client's pre-login
 * warm-up (ApplicationController.FIPSLoader) calls. There is no FIPS-validated module here: FIPS mode is off and
 * cannot be switched on (FIPS_mode_set gives 0, OpenSSL's failure answer).
 * Mono finds this as liblibeay32.so beside the exe for DllImport("libeay32.dll").
 */

int FIPS_mode(void)
{
    return 0;
}

int FIPS_mode_set(int on)
{
    return on ? 0 : 1;
}
