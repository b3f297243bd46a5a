-- The sample site's database (MariaDB), loaded by setup.sh; safe to load again.
-- MariaDB procedures return no value: a routine that gives a return value writes it into an OUT
-- parameter named RETURN_VALUE (the caller's @RETURN_VALUE or @@RETURN_VALUE; see stubs/EnterpriseLibrary.Data).
-- Routine parameters carry the callers' parameter names without '@'.

CREATE TABLE IF NOT EXISTS category (
  name VARCHAR(50) NOT NULL PRIMARY KEY
);

CREATE TABLE IF NOT EXISTS product (
  id INT NOT NULL PRIMARY KEY,
  name VARCHAR(50) NOT NULL,
  category VARCHAR(50) NOT NULL REFERENCES category (name),
  price DECIMAL(10,2) NOT NULL
);

CREATE TABLE IF NOT EXISTS client (
  name VARCHAR(50) NOT NULL PRIMARY KEY,
  enabled BOOLEAN NOT NULL
);

INSERT IGNORE INTO category (name) VALUES ('Books'), ('Music');
INSERT IGNORE INTO product (id, name, category, price) VALUES
  (1, 'Atlas', 'Books', 25.00), (2, 'Grammar', 'Books', 12.50), (3, 'Piano Sonatas', 'Music', 9.90);
INSERT IGNORE INTO client (name, enabled) VALUES ('sample-client', TRUE), ('blocked-client', FALSE);

DELIMITER //

-- DatabaseExecutor (atom Products): the category's products as the result set, their number in the
-- output parameter, and 0 as the return value when there are any, 1 when there are none.
CREATE OR REPLACE PROCEDURE GetProducts(IN categoryName VARCHAR(50), OUT productCount INT, OUT RETURN_VALUE INT)
BEGIN
  SELECT id, name, price FROM product WHERE category = categoryName ORDER BY id;
  SELECT COUNT(*) INTO productCount FROM product WHERE category = categoryName;
  SET RETURN_VALUE = IF(productCount > 0, 0, 1);
END//

-- DatabaseValidator (CategoryValidator): returns 0 for a known category, 1 otherwise.
CREATE OR REPLACE PROCEDURE ValidateCategory(IN Parameter1 VARCHAR(50), OUT RETURN_VALUE INT)
BEGIN
  SET RETURN_VALUE = IF(EXISTS (SELECT 1 FROM category WHERE name = Parameter1), 0, 1);
END//

-- DatabaseShield (ClientShield): one row whose first column is 1 for an enabled client, 0 otherwise.
CREATE OR REPLACE PROCEDURE CheckClient(IN clientKey VARCHAR(50))
BEGIN
  SELECT EXISTS (SELECT 1 FROM client WHERE name = clientKey AND enabled);
END//

DELIMITER ;
