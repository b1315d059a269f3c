#!/bin/bash
page=http://127.0.0.1:8080/Public/_Default.aspx
t=$(mktemp -d)
pass=0 fail=0
check() { local name=$1; shift; if "$@"; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAIL: $name"; fi; }
field() { sed -n "s/.*id=\"$1\" value=\"\([^\"]*\)\".*/\1/p" $t/page; }
press() {
    curl -s -c $t/cookies "$page?rid=$1" > $t/page
    curl -s -b $t/cookies -D $t/head -o $t/body "$page?rid=$1" --data-urlencode "__VIEWSTATE=$(field __VIEWSTATE)" \
        --data-urlencode "__EVENTVALIDATION=$(field __EVENTVALIDATION)" -d "$2.x=1&$2.y=1"
}
for i in $(seq 120); do curl -sf $page > $t/0 && break; sleep 1; done
curl -s "$page?rid=1" > $t/1
curl -s "$page?rid=2" > $t/2
check "view: tax invoice shows its report" grep -q '/Spar/Main XML_UID=1<' $t/1
check "view: tax invoice shows its row" grep -q 'id="TaxInvoice"' $t/1
check "view: other advice hides the row" test "$(grep -c 'id="TaxInvoice"' $t/2)" = 0
check "view: no rid shows XML_UID=0" grep -q '/Spar/Main XML_UID=0<' $t/0
press 2 exportToPDF
check "export advice: PDF download" grep -qi 'content-disposition: attachment; filename=pdf01.pdf' $t/head
check "export advice: body" grep -q '/Spar/RemittancePrint XML_UID=2 as PDF' $t/body
press 3 exportTaxInvoiceToTIFF
check "export tax invoice: TIFF download" grep -qi 'filename=pdf01.tif' $t/head
check "export tax invoice: TIFF body" grep -q '/Spar/TaxInvoicePrint XML_UID=3 as IMAGE' $t/body
press 3 exportTaxInvoiceToWebArchive
check "export tax invoice: web archive download" grep -qi 'filename=pdf01.mhtml' $t/head
check "export tax invoice: web archive body" grep -q '/Spar/TaxInvoicePrint XML_UID=3 as MHTML' $t/body
rm -r $t
echo "$pass passed, $fail failed"
[ $fail = 0 ]
