# Stand-in for Windows sign-in (Integrated Security=SSPI): a throw-away MIT Kerberos realm on
# loopback, in the folder $1, with a user and the SQL Server stand-in's service principal
# MSSQLSvc/localhost:1433. Sourced by start.sh: it exports KRB5_CONFIG, KRB5_KDC_PROFILE, KRB5CCNAME.
krb="$1"
mkdir -p "$krb"
export KRB5_CONFIG="$krb/krb5.conf" KRB5_KDC_PROFILE="$krb/kdc.conf" KRB5CCNAME="FILE:$krb/ccache"
cat > "$KRB5_CONFIG" <<CONF
[libdefaults]
    default_realm = SALEMERCHANT.LOCAL
    rdns = false
    dns_lookup_kdc = false
    dns_lookup_realm = false
    dns_canonicalize_hostname = false
[realms]
    SALEMERCHANT.LOCAL = {
        kdc = 127.0.0.1:$KDC_PORT
    }
[domain_realm]
    localhost = SALEMERCHANT.LOCAL
CONF
cat > "$KRB5_KDC_PROFILE" <<CONF
[kdcdefaults]
    kdc_ports = $KDC_PORT
    kdc_tcp_ports = $KDC_PORT
[realms]
    SALEMERCHANT.LOCAL = {
        database_name = $krb/principal
        key_stash_file = $krb/stash
        acl_file = $krb/kadm5.acl
    }
[logging]
    kdc = FILE:$krb/kdc.log
CONF
if [ ! -f "$krb/principal" ]; then
    kdb5_util create -s -r SALEMERCHANT.LOCAL -P "$(head -c 12 /dev/urandom | base64)" > /dev/null
    kadmin.local -q "addprinc -pw salemerchant $USER_PRINCIPAL" > /dev/null
    kadmin.local -q "addprinc -randkey MSSQLSvc/localhost:1433" > /dev/null
fi
[ -f "$krb/kdc.pid" ] && kill -0 "$(cat "$krb/kdc.pid")" 2>/dev/null || krb5kdc -P "$krb/kdc.pid" -r SALEMERCHANT.LOCAL
echo salemerchant | kinit "$USER_PRINCIPAL" > /dev/null
