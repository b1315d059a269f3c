SHELL = /bin/bash
START = python3 stubs/sqlserver.py stubs/remittances.csv & fastcgi-mono-server4 /applications=/:$(CURDIR)/src /socket=tcp:127.0.0.1:9000 & nginx -p $(CURDIR)/ -c nginx.conf -g 'daemon off;' &

src/bin/Program.dll: src/Public/_Default.aspx.cs $(wildcard stubs/*.cs)
	mkdir -p src/bin
	mcs -target:library -out:$@ -r:System.Web -r:System.Configuration -r:System.Data $^

run: src/bin/Program.dll
	$(START) wait

test: src/bin/Program.dll
	$(START) bash tests/pages.sh; s=$$?; kill $$(jobs -p); exit $$s

.PHONY: run test
