#!/bin/bash
# Installs (if missing) and starts the MariaDB server on this machine, and makes the small test
# databases that the Script Stored Procedures tests read through the DralaLin.Data stand-in.
# Usage: bash .ci/mariadb.sh   (as root; run again at will: it starts the server only if it is down
# and remakes the tables). The tests read PSEUDOPAD_DB_SERVER, _PORT, _NAME, _USER, _PASSWORD with
# these values as defaults.
set -e
DB=pseudopad_test
DBUSER=pseudopad
DBPASS=pseudopad

if ! command -v mariadbd >/dev/null 2>&1; then
	apt-get update -qq
	DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server
fi

if ! mariadb-admin ping --silent >/dev/null 2>&1; then
	mkdir -p /run/mysqld
	chown mysql:mysql /run/mysqld
	service mariadb start || (mysqld_safe >/dev/null 2>&1 &)
	for i in $(seq 1 30); do
		mariadb-admin ping --silent >/dev/null 2>&1 && break
		sleep 1
	done
fi
mariadb-admin ping

mariadb <<SQL
CREATE DATABASE IF NOT EXISTS $DB;
CREATE USER IF NOT EXISTS '$DBUSER'@'127.0.0.1' IDENTIFIED BY '$DBPASS';
GRANT ALL ON $DB.* TO '$DBUSER'@'127.0.0.1';
USE $DB;
DROP TABLE IF EXISTS Customer, Invoice, AuditLog;
CREATE TABLE Customer (
	CustomerId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	Name VARCHAR(50) NOT NULL,
	Email VARCHAR(100) NULL,
	Birthday DATETIME NULL
);
CREATE TABLE Invoice (
	InvoiceId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	CustomerId INT NOT NULL,
	Amount DECIMAL(10,2) NULL,
	Paid BIT NOT NULL,
	Note TEXT NULL
);
CREATE TABLE AuditLog (
	Message VARCHAR(200) NULL,
	Created DATETIME NOT NULL
);
CREATE DATABASE IF NOT EXISTS pseudopad_keys;
GRANT ALL ON pseudopad_keys.* TO '$DBUSER'@'127.0.0.1';
USE pseudopad_keys;
DROP TABLE IF EXISTS OrderLine;
CREATE TABLE OrderLine (
	OrderId INT NOT NULL,
	LineNo INT NOT NULL,
	RowId INT NOT NULL AUTO_INCREMENT UNIQUE,
	Note VARCHAR(50) NULL,
	PRIMARY KEY (OrderId, LineNo)
);
SQL
echo "mariadb: databases $DB and pseudopad_keys ready for $DBUSER@127.0.0.1"
